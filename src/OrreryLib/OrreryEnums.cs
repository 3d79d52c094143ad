/*
 * Two enums: collision events Start or End; elements are Unknown, Body or BaryCentre.
 */
namespace OrreryLib {
    public enum OrreryCollisionEventType {
        Start,
        End,
    }
    public enum OrreryElementType {
        Unknown,
        Body,
        BaryCentre,
    }
}
