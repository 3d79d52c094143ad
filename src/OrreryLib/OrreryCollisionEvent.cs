/*
 * Records one pair of bodies starting or stopping overlap, with its time and comparison-list
 * position.
 */
namespace OrreryLib;

public class OrreryCollisionEvent
{
    public double DateTimeAsDouble { get; set; }
    public OrreryCollisionEventType EventType { get; set; }
    public int Body1 { get;  set; }
    public int Body2 { get;  set; }
    public int ListPtr { get; set; }
}
