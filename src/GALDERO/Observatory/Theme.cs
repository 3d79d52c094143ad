/*
 * Turns a JSON theme into CSS text. Load deserializes the theme and builds a symbol lookup keyed
 * by the OutputSymbol enum. OverrideColors can then replace existing colors. generateStyleCSS and
 * generateSymbolCSS read the resulting Colors, Settings and SymbolLookup to fill placeholders in
 * template strings and append per-symbol rules. The overrides only show up in generated CSS if
 * they are applied before either generator runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Serialization;
using System.Text.Json;

namespace GALDERO.Observatory
{
    class Theme
    {
        /// <summary>
        /// Layout values such as BorderWidth, RowSpacing and RowHeight, plus ThemePath, which is
        /// the base folder for ThemeImage symbols.
        /// </summary>
        public ThemeSettings Settings { get; set; }
        /// <summary>
        /// Each key doubles as a placeholder name: generateStyleCSS replaces "--" plus the
        /// upper-cased key, and symbols can point at an entry through their color-key properties.
        /// </summary>
        public Dictionary<string, ThemeColor> Colors { get; set; }
        /// <summary>
        /// Raw symbol entries keyed by name as read from JSON; only names matching an OutputSymbol
        /// member are copied into SymbolLookup.
        /// </summary>
        public Dictionary<string, ThemeSymbol> Symbols { get; set; }
        /// <summary>
        /// A public field rather than a property, so System.Text.Json does not fill it by default;
        /// Load rebuilds it from Symbols.
        /// </summary>
        public Dictionary<OutputSymbol, ThemeSymbol> SymbolLookup = new Dictionary<OutputSymbol, ThemeSymbol>();

        /// <summary>
        /// Starts every collection empty, so a theme whose JSON omits a section still has non-null
        /// dictionaries to enumerate.
        /// </summary>
        public Theme()
        {
            Colors = new Dictionary<string, ThemeColor>();
            Symbols = new Dictionary<string, ThemeSymbol>();
            Settings = new ThemeSettings();
            SymbolLookup = new Dictionary<OutputSymbol, ThemeSymbol>();
        }

        internal string generateStyleCSS(string localpath, string template)
        {
            string csscolors = "";
            string colprop = "";
            int propindex;
            string[] subst;
            string colvalue;

            // Render colors.
            foreach (string colname in Colors.Keys)
            { 
                // For a color key "accent", the placeholder replaced is "--ACCENT".
                colprop = $"--{colname.ToUpper()}";
                template = template.Replace(colprop, Colors[colname].ToHex());
            }

            // Render layout options.
            if (Settings.BorderWidth != null)
            {
                template = template.Replace("--EBORDER", Settings.BorderWidth.Value.ToString());
            }
            if (Settings.RowSpacing != null)
            {
                template = template.Replace("--ESPACING", Settings.RowSpacing.Value.ToString());
            }
            // RowHeight is substituted unconditionally because it is read directly, not through a
            // nullable wrapper.
            template = template.Replace("--ERH", Settings.RowHeight.ToString());

            // Splits on the two marker strings and reassembles the text piece by piece, appending
            // ";" after each piece.
            subst = template.Split(new string[] { "--AREARSH;", "--MSATSZV;" }, StringSplitOptions.None);
            csscolors = "";
            for (propindex = 0; propindex < subst.Length; propindex++)
            {
                colvalue = subst[propindex];
                // Any piece still holding "--" (an unreplaced placeholder) is wrapped as a CSS
                // comment without a trailing ";". For example, "a;--AREARSH;b" splits into "a;"
                // and "b" and becomes "a;;b;".
                if (colvalue.Contains("--"))
                {
                    csscolors = csscolors + "/*" + colvalue + "*/";
                }
                else
                {
                    csscolors = csscolors + colvalue + ";";
                }
            }

            return csscolors;
        }
        /// <summary>
        /// Replacements run in dictionary enumeration order, and each one sees the output of the
        /// earlier ones.
        /// </summary>
        internal string substituteKeys(string template, Dictionary<string,string> substitutions)
        {
            foreach (string key in substitutions.Keys)
                template = template.Replace(key, substitutions[key]);
            return template;
        }

        internal string generateSymbolCSS(string localpath, string template, string defaultimagepath)
        {
            string symcss = "";
            string hovercss = "";
            string? font = "";
            // ThemeImage paths are resolved against the theme's own folder when one is configured;
            // otherwise the caller's default image path is used.
            string ipath = string.IsNullOrEmpty(Settings.ThemePath) ? defaultimagepath : Settings.ThemePath;
            ThemeSymbol sym;
            string symbol;
            string url;

            if (SymbolLookup == null) return template;

            foreach(OutputSymbol currsymbol in SymbolLookup.Keys)
            {
                sym = SymbolLookup[currsymbol];

                // Symbols that do not suppress mouse-over collect ", .Name:hover" selectors, which
                // replace the icon-path placeholder at the end.
                if (sym.SupressMouseOver == null || sym.SupressMouseOver == false)
                    hovercss = hovercss + $", .{currsymbol}:hover";

                // Rules are appended after the template's existing text rather than substituted
                // into it.
                template = template + $".{currsymbol} " + "{\n";
                if (sym.ContentColor != null) template = template + " color:" + sym.ContentColor.ToHex(true) + ";\n";
                // When a symbol sets both a direct color and a color key, both declarations are
                // written, and the key-based one comes later. A key missing from Colors writes
                // nothing.
                if (sym.ContentColorKey != null) if (Colors.ContainsKey(sym.ContentColorKey)) template = template + " color:" + Colors[sym.ContentColorKey].ToHex(true) + ";\n";
                if (sym.ContentBackColor != null) template = template + " background-color:" + sym.ContentBackColor.ToHex(true) + ";\n";
                if (sym.ContentBackColorKey != null) if (Colors.ContainsKey(sym.ContentBackColorKey)) template = template + "background-color:" + Colors[sym.ContentBackColorKey].ToHex(true) + ";\n";
                if (sym.Font != null)
                {
                    // A font name already wrapped in single or double quotes is used as is;
                    // otherwise it is wrapped in double quotes, so Arial becomes "Arial".
                    if (sym.Font.StartsWith("'") && sym.Font.EndsWith("'"))
                        font = sym.Font;
                    else if (sym.Font.StartsWith("\"") && sym.Font.EndsWith("\""))
                        font = sym.Font;
                    else
                        font = "\"" + sym.Font + "\"";
                    template = template + "font-family:" + font + ";\n";
                }
                // Numeric settings are written in pixels, so a FontSize of 12 becomes "
                // font-size:12px;".
                if (sym.FontSize != null) template = template + $" font-size:{sym.FontSize}px;\n";
                if (sym.FontWeight != null) template = template + "font-weight: " + sym.FontWeight + ";\n";
                if (sym.PaddingLeft != null) template = template + $" padding-left: {sym.PaddingLeft}px;\n";
                if (sym.PaddingRight != null) template = template + $" padding-right: {sym.PaddingRight}px;\n";
                if (sym.PaddingTop != null) template = template + $" padding-top: {sym.PaddingTop}px;\n";
                if (sym.PaddingBottom != null) template = template + $" padding-bottom: {sym.PaddingBottom}px;\n";
                if (sym.VerticalAlign != null) template = template + "vertical-align: " + sym.VerticalAlign + ";\n";
                if (sym.Width != null) template = template + $"width:{sym.Width}px;\n";
                template = template + "}\n\n";

                // A ::before rule is written only for symbols that have content; Text content is
                // placed inside a quoted CSS content value.
                if (sym.ContentType != SymbolContentType.None)
                {
                    template = template + $".{currsymbol}::before" + "{\n";
                    if (sym.ContentType == SymbolContentType.Text)
                    { 
                        template = template + "content:\"" + sym.Content + "\";\n";
                    }
                    else
                    {        
                        switch (sym.ContentType)
                        {
                            case SymbolContentType.Image:
                                template = template + " background-image: url('" + sym.Content + "');\n";
                                break;
                            case SymbolContentType.ThemeImage:
                                url = Utils.MungeURL(Path.Combine(ipath, sym.Content));
                                template = template + " background-image: url('" + url + "');\n";
                                break;
                            case SymbolContentType.Base64SVG:
                                // The SVG is decoded, the literal "Path," is replaced with a
                                // color, and the result is re-encoded as a data URL. The direct
                                // ContentColor takes precedence over ContentColorKey here.
                                symbol = Utils.Base64Decode(sym.Content);
                                if (sym.ContentColor != null)
                                    symbol = symbol.Replace("Path,", sym.ContentColor.ToHex());
                                else if (sym.ContentColorKey != null)
                                    if (Colors.ContainsKey(sym.ContentColorKey))
                                        symbol = symbol.Replace("Path,", Colors[sym.ContentColorKey].ToHex());
                                template = template + " background-image: url('data:image/svg+xml;base64," + Utils.Base64Encode(symbol) + "');\n";
                                // Images are sized one pixel under the row height, so a RowHeight
                                // of 20 gives 19px.
                                template = template + $"width:{Settings.RowHeight - 1}px;\n";
                                template = template + $"height:{Settings.RowHeight - 1}px;\n";
                                template = template + "behavior: url(#default#AnchorClick);\n";
                                template = template + "background-repeat: no-repeat;\n";
                                template = template + "background-position: center;\n";
                                template = template + "background-origin: content-box;\n";
                                template = template + " display: inline-block;\n";
                                break;
                            case SymbolContentType.Base64PNG:
                                template = template + " background-image: url('data:image/png;base64," + sym.Content + "');\n";
                                template = template + $"height:{Settings.RowHeight - 1}px;\n";
                                template = template + $"width:{Settings.RowHeight - 1}px;\n";
                                template = template + "background-repeat: no-repeat;\n";
                                template = template + "background-position: center;\n";
                                template = template + "background-origin: content-box;\n";
                                template = template + " display: inline-block;\n";
                                template = template + "behavior: url(#default#AnchorClick);\n";
                                template = template + "overflow: hidden;\n";
                                template = template + "white-space: nowrap;\n";
                                break;
                            case SymbolContentType.BuiltIn:
                                // BuiltIn images resolve against localpath, whereas ThemeImage
                                // uses the theme or default path chosen above.
                                url = Utils.MungeURL(Path.Combine(localpath, sym.Content));
                                template = template + " background-image: url('" + url + "');\n";
                                break;
                        }
                    }
                    template = template + "}\n\n";
                }

                if (!string.IsNullOrEmpty(sym.Description))
                {
                    // The hover::after rule is emitted whenever a description exists, but its
                    // content is left empty if mouse-over is suppressed.
                    template = template + $".{currsymbol}:hover::after" + "{\n";
                    if (sym.SupressMouseOver == null || sym.SupressMouseOver == false)
                        template = template + "content:\"" + sym.Description + "\";\n";
                    template = template + "}\n\n";
                }

                // Only symbols with IsLabel explicitly true join the selector list that replaces
                // the themed-defaults placeholder; each entry starts with ", ".
                if (sym.IsLabel != null)
                    if (sym.IsLabel.Value) symcss = symcss + $", .{currsymbol}";
            }
            template = template.Replace("--THEMED_SYMBOL_DEFAULTS;", symcss);
            template = template.Replace("--SYSTEM_ICONS_DEFAULT_PATH;", hovercss);

            return template;
        }

        public static Theme Load(string themetext)    
        { 
            Theme ret;
            OutputSymbol outkey;
            JsonSerializerOptions jso = new JsonSerializerOptions();
            jso.Converters.Add(new JsonStringEnumConverter());
            // The string-enum converter lets enum values appear as names in the JSON. Property
            // names must match case, which is the serializer's default.
            ret = JsonSerializer.Deserialize<Theme>(themetext, jso);
            // The lookup is cleared before rebuilding.
            ret.SymbolLookup.Clear();
            // Enum.IsDefined is case-sensitive, so only names spelled exactly like an OutputSymbol
            // member are added, even though Parse below ignores case. Other names stay in Symbols
            // only.
            foreach (string keyname in ret.Symbols.Keys)
                if (Enum.IsDefined(typeof(OutputSymbol), keyname))
                {
                    outkey = (OutputSymbol)Enum.Parse(typeof(OutputSymbol), keyname, true);
                    ret.SymbolLookup.Add(outkey, ret.Symbols[keyname]);
                }
            return ret;
        }

        public void OverrideColors(string overridetext)
        {
            Dictionary<string, ThemeColor> newcolors;
            JsonSerializerOptions jso = new JsonSerializerOptions();
            jso.Converters.Add(new JsonStringEnumConverter());
            // Only colors that already exist in the theme are replaced; unknown keys in the
            // override are ignored, so overrides cannot add placeholders.
            newcolors = JsonSerializer.Deserialize<Dictionary<string, ThemeColor>>(overridetext, jso);
            foreach (string keyname in newcolors.Keys)
                if (Colors.ContainsKey(keyname))
                    Colors[keyname] = newcolors[keyname];
        }
    }
}
