/*
 * Holds theme choices: a selected index, a mode, and paired lists of theme display names and file
 * names, each seeded with one entry for the current custom colours.
 */
using System.Collections.Generic;

namespace GALDERO.Observatory
{
    public class BaseThemeSettings
    {
        public int ThemeIndex { get; set; }
        public int ThemeMode { get; set; }
        public List<string> ThemeFullName { get; set; }
        public List<string> ThemeFileName { get; set; }

        public BaseThemeSettings()
        {
            ThemeIndex = 0;
            ThemeMode = 0;
            ThemeFullName = new List<string>() { "Custom Colours (Current)" };
            ThemeFileName = new List<string>() { "CurrentColours.3p" };
        }

        public string CustomColoursFilename
        {
            // Index 2 gives CustomColours_2.3p.
            get { return $"CustomColours_{ThemeIndex}.3p"; }
        }
    }
}
