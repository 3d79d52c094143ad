/*
 * Describes how one theme symbol is drawn: its content, colors given directly or by key, font,
 * padding, width and alignment, with nullable members left unset when not given. Two helpers pick
 * the text and text color to use, falling back from the override values to the content values.
 */
namespace GALDERO.Observatory;

public class ThemeSymbol
{
    public string Content { get; set; }
    public SymbolContentType ContentType { get; set; }
    public ThemeColor? ContentColor { get; set; }
    public string? ContentColorKey { get; set; }
    public ThemeColor? ContentBackColor { get; set; }
    public string? ContentBackColorKey { get; set; }
    public string Description { get; set; }
    public string Font { get; set; }
    public int? FontSize { get; set; }
    public string FontWeight { get; set; }
    public string TextOverride { get; set; }
    public string TextOverrideFont { get; set; }
    public ThemeColor? TextOverrideColor { get; set; }
    public string? TextOverrideColorKey { get; set; }
    public bool? SupressMouseOver { get; set; }
    public int? PaddingLeft { get; set; }
    public int? PaddingRight { get; set; }
    public int? PaddingTop { get; set; }
    public int? PaddingBottom { get; set; }
    public int? Width { get; set; }
    public string? VerticalAlign { get; set; }
    public bool? IsLabel { get; set; }


    public ThemeColor GetTextOverrideColor()
    {
        // The fallback order is override color, then content color, then a new ThemeColor(255,
        // 255, 255) built on each call.
        if (TextOverrideColor == null) return ContentColor ?? new ThemeColor(255, 255, 255);
        else return TextOverrideColor;
    }

    public string GetTextOverride()
    {
        // An empty override string still counts as set; only null falls back to Content.
        if (TextOverride == null) return Content;
        else return TextOverride;
    }
    
}
