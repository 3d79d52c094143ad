/*
 * Data for one row of the Evaluator's body listing: the body's name, type and physical data, its
 * current and potential value, whether to map it, its order and visit state, and discovery flags,
 * with extra data in Extra. It is plain properties with no logic.
 */
using System;

namespace Evaluator
{
    public class OutputLine
    {
        public bool IsStar { get; set; }
        public bool IsLandable { get; set; }
        public string Body { get; set; }
        public string Type { get; set; }
        public double Distance { get; set; }
        public double Gravity { get; set; }
        public bool Terraformable { get; set; }
        public int CurrentValue { get; set; }
        public int PotentialMaxValue { get; set; }
        public bool Map { get; set; }
        public int Order { get; set; }
        public bool Done { get; set; }
        public bool IsNextToVisit { get; set; }
        public string Volcanism { get; set; }
        public ulong ID64 { get; set; }
        public int BodyID { get; set; }
        public bool WasDiscovered { get; set; }
        public bool WasMapped { get; set; }
        public bool WasFootfalled { get; set; }
        public BodyExtra Extra { get; set; }
    }
}
