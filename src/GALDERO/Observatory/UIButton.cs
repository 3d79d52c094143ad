/*
 * Holds a key and tooltip text, both settable only during initialisation.
 */
namespace GALDERO.Observatory;

internal class UIButton {
    public string Key { get; init;}
    public string Tooltip { get; init; }
}
