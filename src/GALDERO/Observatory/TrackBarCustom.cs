namespace GALDERO.Observatory
{
    /// <summary>
    /// The colour picker's channel slider, drawn double-buffered so it does not flicker while dragged.
    /// </summary>
    public class TrackBarCustom : TrackBar
    {
        public TrackBarCustom()
        {
            DoubleBuffered = true;
        }
    }
}
