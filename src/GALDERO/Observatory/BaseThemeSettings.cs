using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace GALDERO.Observatory
{
    public class BaseThemeSettings
    {
        public int ThemeIndex { get; set; }
        public int ThemeMode { get; set; }
        public List<string> ThemeFullName { get; set; }
        public List<string> ThemeFileName { get; set; }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public BaseThemeSettings()
        {
            ThemeIndex = 0;
            ThemeMode = 0;
            ThemeFullName = new List<string>() { "Custom Colours (Current)" };
            ThemeFileName = new List<string>() { "CurrentColours.3p" };
        }

        public string CustomColoursFilename
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get { return $"CustomColours_{ThemeIndex}.3p"; }
        }
    }
}
