/*
 * Carries docked and on-foot booleans, both false until set.
 */
namespace ObservatoryEvaluator
{
    internal class TmpCarrierJumpFlags
    {
        public bool Docked { get; set; }
        public bool OnFoot { get; set; }

        public TmpCarrierJumpFlags()
        {
            Docked = false;
            OnFoot = false;
        }
    }
}
