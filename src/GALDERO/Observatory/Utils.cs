using System.Globalization;
using System.Reflection;
using System.Text;

namespace GALDERO.Observatory
{
    /// <summary>
    /// Shared helpers of the forms and the theme code: colour strings, text box sanitising,
    /// embedded resources, file URLs and Base64 text.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Reads "RRGGBB" (opaque) or "AARRGGBB", with or without a leading '#'. Anything else
        /// gives opaque magenta.
        /// </summary>
        public static Color StringToColor(string theText)
        {
            string hex = (theText ?? "").TrimStart('#');
            if (hex.Length == 6)
                hex = "FF" + hex;
            if (hex.Length != 8 || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint argb))
                return Color.Magenta;
            return Color.FromArgb(unchecked((int)argb));
        }

        /// <summary>
        /// The colour as an 8-digit ARGB hex string; what StringToColor cannot read becomes "FFFF00FF".
        /// </summary>
        public static string SanitizeStringToARGBString(string theText)
        {
            Color color = StringToColor(theText);
            return $"{color.A:X2}{color.R:X2}{color.G:X2}{color.B:X2}";
        }

        /// <summary>
        /// Returns the text box's number when it lies within the inclusive bounds, else errorvalue,
        /// which is then written into the box. While the user is typing, an empty box is left empty
        /// and the caret stays at the end of a rewritten text.
        /// </summary>
        public static int SanitizeTextToInt(TextBox tb, int lowerbound, int upperbound, int errorvalue, bool whileTyping)
        {
            if (int.TryParse(tb.Text, out int value) && value >= lowerbound && value <= upperbound)
                return value;
            if (whileTyping && tb.Text.Length == 0)
                return errorvalue;
            tb.Text = $"{errorvalue}";
            if (whileTyping)
                tb.SelectionStart = tb.Text.Length;
            return errorvalue;
        }

        /// <summary>
        /// The text of an embedded resource of this assembly, by its logical name.
        /// </summary>
        public static string ReadResource(string name)
        {
            using Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(name)
                ?? throw new FileNotFoundException("No embedded resource " + name);
            using StreamReader reader = new StreamReader(stream, Encoding.UTF8);
            return reader.ReadToEnd();
        }

        public static string ReadResourceNew(string name)
        {
            return ReadResource(name);
        }

        /// <summary>
        /// A file path as a file URL for CSS.
        /// </summary>
        public static string MungeURL(string path)
        {
            return new Uri(Path.GetFullPath(path)).AbsoluteUri;
        }

        public static string Base64Decode(string base64)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(base64));
        }

        public static string Base64Encode(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }
    }
}
