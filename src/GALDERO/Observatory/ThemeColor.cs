namespace GALDERO.Observatory
{
    /// <summary>
    /// A theme colour as stored in the theme files and the custom colours files.
    /// </summary>
    public class ThemeColor
    {
        public int R { get; set; }
        public int G { get; set; }
        public int B { get; set; }

        public ThemeColor() { }

        public ThemeColor(int r, int g, int b)
        {
            R = r;
            G = g;
            B = b;
        }

        /// <summary>
        /// The CSS colour "#RRGGBB".
        /// </summary>
        public string ToHex()
        {
            return ToHex(true);
        }

        /// <summary>
        /// "RRGGBB", with a leading '#' when withHash is set.
        /// </summary>
        public string ToHex(bool withHash)
        {
            return (withHash ? "#" : "") + $"{R:X2}{G:X2}{B:X2}";
        }
    }
}
