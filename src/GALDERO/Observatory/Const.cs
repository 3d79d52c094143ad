/*
 * Holds shared integer error codes and the string identifiers of related add-ons.
 */
namespace GALDERO.Observatory
{
    public class Const
    {
        /// <summary>
        /// Kept apart from the -1000 series of message and subcommand errors.
        /// </summary>
        public const int ERR_PLUGIN_NOT_REGISTERED = int.MinValue;
        public const int ERR_MESSAGE_IS_NULL = -1000;
        public const int ERR_MESSAGE_IS_DUPE = -1001;
        public const int ERR_SUBCOMMAND_DISABLED = -1002;
        public const string BIOINSIGHTS = "bioinsights";
        public const string EVALUATOR = "evaluator";
        public const string MIXITELITE = "mixitelite";
        public const string ASTROANALYTICA = "astroanalytica";
        public const string HECATE = "hecate";
        public const string STELLAROVERLAY = "stellaroverlay";
        public const string BOXELSTATS = "boxelstats";      
    }
}
