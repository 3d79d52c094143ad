/*
 * Holds theme display settings; a new instance has highlight rows off, rows 20 high, and the
 * nullable sizes unset.
 */
namespace GALDERO.Observatory;

class ThemeSettings
{
    public string ThemePath {get; set; }
    public int? BorderWidth {get; set; }
    public int? RowSpacing {get; set; }
    public bool UseHighlightRow {get; set; }
    public int RowHeight {get; set; }
    public ThemeSettings()
    {
        UseHighlightRow = false;
        RowHeight = 20;
    }
}
