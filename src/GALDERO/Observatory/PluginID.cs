/*
 * Keeps one fixed Guid per named plugin in static fields, so any code can refer to those plugins
 * by identity without an instance.
 */
using System;
using Observatory.Framework;

namespace GALDERO.Observatory
{
    public static class PluginID
    {
        /// <summary>
        /// Each value is parsed from its string form when the class is first touched, so every
        /// string must stay in valid Guid format.
        /// </summary>
        public static Guid BioInsights = new Guid("ba4d89c1-2252-42c4-82a7-3a80d84666b8");
        public static Guid Evaluator = new Guid("ab10288f-cd6f-4dd6-8832-52348d9bd099");
        public static Guid StellarOverlay = new Guid("05c8e32c-3e52-44ba-a766-9b89ec087740");
        public static Guid AstroAnalytica = new Guid("f308c9cd-e3f6-4c7b-8498-10f252ef8415");
        public static Guid BoxelStats = new Guid("9eaac26b-8755-40be-aaaa-a543a917d791");
        public static Guid Colliders = new Guid("aa0fa1c9-350d-47de-9a8c-049b66c62e78");
        public static Guid Hecate = new Guid("30a1f878-2765-4daa-a05f-5e294e4c8009");
        public static Guid MixItElite = new Guid("306ce48d-d579-442b-9eea-9be11bb3840b");
        public static Guid PowerInsights = new Guid("d1b3e56d-d708-42b0-a55b-a3cdd16dca48");
    }
}
