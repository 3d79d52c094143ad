/*
 * Holds per-alert-type settings in three dictionaries: a classification, a persistence flag and a
 * description. They are filled either by the Set methods or by ImportFromText, which parses
 * pipe-separated lines and calls those setters. The getters return "None", "Unknown" or false for
 * types that were never set. The Alerts and ToRemove sets are created here but not read or changed
 * by this class.
 */
namespace GALDERO.Observatory {
    /**
     * A simple UIAlert class for UI screen notifications
     */
    internal class UIAlert {
        public HashSet<UIAlertType> Alerts { get; set; }

        public HashSet<UIAlertType> ToRemove;
        private Dictionary<UIAlertType, string> alertClassification;
        private Dictionary<UIAlertType, string> alertDescription;
        private Dictionary<UIAlertType, bool> alertPersistent;

        public UIAlert() {
            this.Alerts = new HashSet<UIAlertType>();
            this.ToRemove = new HashSet<UIAlertType>();
            this.alertDescription = new Dictionary<UIAlertType, string>();
            this.alertClassification = new Dictionary<UIAlertType, string>();
            this.alertPersistent = new Dictionary<UIAlertType, bool>();
        }


        /// <summary>
        /// Returns how many lines began with a valid UIAlertType name, even when all their other
        /// fields were empty; other lines are silently skipped.
        /// </summary>
        public int ImportFromText(string theText) {
            int nimports = 0;
            // Split on the lines
            string[] lines = theText.Split('\n');
            foreach (string line in lines.ToList()) {

                // Line is in format alertType|classification|persistent|desc
                var lineEl = (line + "|||").Split('|').ToList();
                // This matches enum member names exactly and case-sensitively; a numeric string
                // such as "3" is not accepted.
                if (Enum.IsDefined(typeof(UIAlertType), lineEl[0])) {
                    UIAlertType alertId = (UIAlertType)Enum.Parse(typeof(UIAlertType), lineEl[0]);
                    // An empty field leaves any earlier value for that alert type unchanged.
                    if (lineEl[1] != "") {
                        this.SetClassification(alertId, lineEl[1]);
                    }
                    if (lineEl[2] != "") {
                        // Only "persistent", in any letter case, gives true; any other non-empty
                        // text stores false.
                        this.SetPersistent(alertId, lineEl[2].ToLower() == "persistent");
                    }
                    if (lineEl[3] != "") {
                        this.SetDescription(alertId, lineEl[3]);
                    }
                    nimports += 1;
                }
            }


            // Return the number of import done
            return nimports;
        }

        /// <summary>
        /// Updates an existing entry or adds a new one; SetClassification and SetPersistent below
        /// behave the same way.
        /// </summary>
        public void SetDescription(UIAlertType alertType, string desc) {
            if (this.alertDescription.ContainsKey(alertType))
                this.alertDescription[alertType] = desc;
            else
                this.alertDescription.Add(alertType, desc);
        }

        public void SetClassification(UIAlertType alertType, string desc) {
            if (this.alertClassification.ContainsKey(alertType))
                this.alertClassification[alertType] = desc;
            else
                this.alertClassification.Add(alertType, desc);
        }

        public void SetPersistent(UIAlertType alertType, bool persist) {
            if (this.alertPersistent.ContainsKey(alertType))
                this.alertPersistent[alertType] = persist;
            else
                this.alertPersistent.Add(alertType, persist);
        }

        /**
         * @return the classification or None
         */
        public string GetClassification(UIAlertType alertType) {
            if (!this.alertClassification.ContainsKey(alertType))
                return "None";

            return this.alertClassification[alertType];
        }

        /**
         * @return the description or a "missing" message
         */
        public string GetDescription(UIAlertType alertType) {
            if (!this.alertDescription.ContainsKey(alertType))
                return "Unknown";

            return this.alertDescription[alertType];
        }

        /**
         * @return bool on whether the alert should be persistent
         */
        public bool IsPersistent(UIAlertType alertType) {
            if (!this.alertPersistent.ContainsKey(alertType))
                return false;

            return this.alertPersistent[alertType];
        }
    }
}
