/*
 * Keeps the scanned bodies of one star system and turns them into current and best-case scan
 * values, then decides which bodies the interface lists. Scans arrive through AddBody, which
 * creates a Body together with its shared BodyExtra record and recomputes MainStarBonus on every
 * call. TotalValue and PotentialMaxValue add the per-body values to three system bonuses, two of
 * which only pay once the number of stored bodies equals TotalBodies. SetBioGeocount can fill a
 * BodyExtra before the body's scan arrives, and AddBody then reuses that record.
 */
using Observatory.Framework.Files.Journal;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Evaluator
{
    /// <summary>
    /// Extra per-body data, kept apart from Body so that counts and flags can be recorded before
    /// the body itself has been scanned.
    /// </summary>
    public class BodyExtra
    {
        public int BioCount { get; set; }
        public int GeoCount { get; set; }
        public bool BioInsightsHighValue { get; set; }
        public bool BioInsightsPersonalCodex { get; set; }
        public bool BioInsightsGalacticCodex { get; set; }
        public bool BioInsightsMarked { get; set; }
        public bool IsHighValue { get; set; }
        public bool PluginWorthVisiting { get; set; }
        public bool PluginBodyVisited { get; set; }

        public BodyExtra()
        {
            // -1 is the value until SetBioGeocount supplies a count; ShowInInterface only tests
            // BioCount > 0, so -1 and 0 are treated alike there.
            BioCount = -1;
            GeoCount = -1;
            BioInsightsHighValue = false;
            BioInsightsPersonalCodex = false;
            BioInsightsGalacticCodex = false;
            BioInsightsMarked = false;
            IsHighValue = false;
            PluginWorthVisiting = false;
            PluginBodyVisited = false;
        }
    }

    public class EDSystem
    {
        /// <summary>
        /// Used by GetBodyValue to record lookups of unknown body IDs.
        /// </summary>
        GALDERO.Observatory.Logger logger;

        public Dictionary<int, Body> Bodies { get; set; }
        public Dictionary<int, BodyExtra> Extra { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Reported total; 0 disables the full-scan and full-map bonuses and the estimate for
        /// unscanned bodies.
        /// </summary>
        public int TotalBodies { get; set; }
        /// <summary>
        /// -1 until AddBody sees a body whose name reduces to "A".
        /// </summary>
        private int mainStarId { get; set; }
        public ulong SystemAddress { get; set; }
        public DateTime VisitDateTime { get; set; }
        public bool Active { get; set; }
        public int MainStarBonus { get; set; }

        /// <summary>
        /// Bodies and Extra stay null with this constructor, so they must be assigned before
        /// AddBody or any value property is used.
        /// </summary>
        public EDSystem()
        {
            logger = new();
            mainStarId = -1;
        }

        public EDSystem(string theName, ulong theId64, DateTime theDT, GALDERO.Observatory.Logger theLogger)
        {
            Name = theName;
            SystemAddress = theId64;
            MainStarBonus = 0;
            VisitDateTime = theDT;

            logger = theLogger;
            mainStarId = -1;
            Bodies = new Dictionary<int, Body>();
            Extra = new Dictionary<int, BodyExtra>();
            Active = true;
        }

        /// <summary>
        /// Returns true only when this call created a new body that is worth mapping; skipped,
        /// repeated or failing scans return false.
        /// </summary>
        public bool AddBody(Scan scan, bool theIsOdyssey)
        {
            bool isWorthMapping = false;
            try
            {
                // Scans with neither a planet class nor a star type are ignored and never stored.
                if (string.IsNullOrEmpty(scan.PlanetClass) && string.IsNullOrEmpty(scan.StarType))
                    return isWorthMapping;

                // Only the first scan of a body ID is kept; a repeat scan leaves the stored Body
                // unchanged.
                if (!Bodies.ContainsKey(scan.BodyID))
                {
                    // A BodyExtra may already exist from SetBioGeocount, and reusing it keeps
                    // those counts.
                    if (!Extra.ContainsKey(scan.BodyID))
                        Extra.Add(scan.BodyID, new BodyExtra());

                    Bodies.Add(scan.BodyID, new Body(scan, theIsOdyssey, Extra[scan.BodyID]));
                    isWorthMapping = Bodies[scan.BodyID].WorthMapping;
                }

                // The main-star check and bonus update also run for repeat scans, so a late rename
                // to "A" still moves mainStarId.
                string lBodyName = getKey(scan.BodyName, this.Name);

                if (lBodyName == "A")
                    mainStarId = scan.BodyID;

                UpdateMainStarBonus();
            }
            catch (Exception) { }
            return isWorthMapping;
        }

        public int TotalValue
        {
            get
            {
                int lValue = 0;

                foreach (int lKey in Bodies.Keys)
                    lValue += Bodies[lKey].CurrentValue;

                lValue += MainStarBonus + FullyScannedBonus + FullyMappedBonus;

                return lValue;
            }
        }

        /// <summary>
        /// Like TotalValue, but bodies worth mapping count at their potential maximum instead of
        /// their current value.
        /// </summary>
        public int PotentialMaxValue
        {
            get
            {
                int lValue = 0;

                foreach (int id in Bodies.Keys)
                {
                    lValue += Bodies[id].WorthMapping ? Bodies[id].PotentialMaxValue : Bodies[id].CurrentValue;
                }

                lValue += MainStarBonus + FullyScannedBonus + FullyMappedBonus;

                return lValue;
            }
        }

        /// <summary>
        /// Pays 1000 per body once every reported body is stored; for example 12 of 12 bodies gives
        /// 12000, and 11 of 12 gives 0.
        /// </summary>
        public int FullyScannedBonus
        {
            get
            {
                if (TotalBodies > 0)
                {
                    if (Bodies.Count == TotalBodies)
                        return TotalBodies * 1000;
                    else 
                        return 0;
                }
                else 
                    return 0;
            }
        } 

        /// <summary>
        /// Pays 10000 per mapped non-star body, but only when the system is fully scanned and every
        /// non-star is mapped; a system of only stars gives 0.
        /// </summary>
        public int FullyMappedBonus
        {
            get
            {
                bool allMapped = true;
                int numMapped = 0;

                int lValue = 0;

                if (TotalBodies > 0)
                {
                    if (Bodies.Count == TotalBodies)
                    {
                        foreach (int bodyId in Bodies.Keys)
                        {
                            if (Bodies[bodyId].IsStar) continue;

                            if (Bodies[bodyId].IsMapped)
                                numMapped++;
                            else
                                allMapped = false;
                        }

                        if (allMapped)
                            lValue = numMapped * 10000;
                    }
                }

                return lValue;
            }
        }

        /// <summary>
        /// The main star's value includes the whole MainStarBonus, so system bonuses are shown on
        /// that row.
        /// </summary>
        public int GetBodyValue(int id, bool showMax)
        {
            int lValue = 0;

            if (!Bodies.ContainsKey(id))
            {
                logger.WriteLog($"EDSystem.GetBodyValue for {id}, system ID {SystemAddress}, {Name}. Body ID not recognised!");
                return 0;
            }
            else if (id == mainStarId)
                lValue += MainStarBonus;

            if (showMax)
                lValue += Bodies[id].PotentialMaxValue;
            else
                lValue += Bodies[id].CurrentValue;

            return lValue;
        }

        /// <summary>
        /// Sums MainBonusValue of every stored body except the main star, then estimates the bodies
        /// not yet scanned.
        /// </summary>
        public void UpdateMainStarBonus()
        {
            MainStarBonus = 0;   // 500cr * no bodies in system
            int numBodies = 0;

            foreach (int id in Bodies.Keys)
            {
                numBodies++;
                if (id != mainStarId)
                    MainStarBonus += Bodies[id].MainBonusValue;
            }

            // Example: TotalBodies 10 with 6 stored and the main star first discovered adds 4 *
            // 500 * 2.6 = 5200; with no main star known, no estimate is added.
            if (numBodies < TotalBodies)
            {
                if (mainStarId >= 0)
                    MainStarBonus = MainStarBonus + (int)Math.Round((TotalBodies - numBodies) * 500 * (Bodies[mainStarId].IsFirstDiscoverer ? Body.FIRST_DISCOVERY_MULTIPLIER : 1));
            }
        }

        /// <summary>
        /// Removes every occurrence of the system name from the body name; "Sol A" in system "Sol"
        /// gives "A", and "Sol" alone gives empty, which maps to "A".
        /// </summary>
        private string getKey(string theBodyName, string theSystemName)
        {
            string keyStr = theBodyName.Replace(theSystemName, "").Trim();
            
            if (keyStr != "")
                return keyStr;

            return "A";  // assume this is main star!
        }

        /// <summary>
        /// Returns the star with the lowest body ID, or -1 when no star is stored; it does not read
        /// or set mainStarId.
        /// </summary>
        public int GetMainStarId()
        {
            int lStarId = -1;

            foreach (KeyValuePair<int, Body> lBody in Bodies.OrderBy(x => x.Key))
            {
                // The lStarId check keeps the first, lowest-ID star even though the loop goes on
                // over the remaining bodies.
                if (lBody.Value.IsStar && lStarId == -1)
                    lStarId = lBody.Key;
            }

            return lStarId;
        }

        /// <summary>
        /// Returns the first body met in dictionary order with that visit order, or -1 when none
        /// matches; after ResetVisitOrder every body matches 0.
        /// </summary>
        public int GetBodyIdFromVisitOrder(int theOrder)
        {
            int lBodyID = -1;

            foreach (Body lBody in Bodies.Values)
            {
                if (lBody.VisitOrder == theOrder)
                {
                    lBodyID = lBody.BodyID;
                    break;
                }
            }

            return lBodyID;
        }

        public void ResetVisitOrder()
        {
            foreach (Body lBody in Bodies.Values)
                lBody.VisitOrder = 0;
        }

        /// <summary>
        /// A null count leaves the stored value unchanged, so bio and geo counts can be set in
        /// separate calls.
        /// </summary>
        public void SetBioGeocount(int bodyid, int? biocount, int? geocount)
        {
            if (!Extra.ContainsKey(bodyid))
                Extra.Add(bodyid, new BodyExtra());

            if (biocount.HasValue)
                Extra[bodyid].BioCount = biocount.Value;

            if (geocount.HasValue)
                Extra[bodyid].GeoCount = geocount.Value;
        }

        /// <summary>
        /// Rules are tried in order and the first match shows the body; unknown IDs return false,
        /// and body 0 is always shown.
        /// </summary>
        public bool ShowInInterface(int bodyid)
        {
            bool lShowInUI = false;

            if (Bodies.ContainsKey(bodyid))
            {
                bool? overrideWorthMapping = Bodies[bodyid].OverrideIsWorthMapping;

                // Any override value shows the body, whether it is true or false.
                if      (bodyid == 0) lShowInUI = true;
                else if (overrideWorthMapping.HasValue) lShowInUI = true;
                else if (Evaluator.EvalSettings.AlwaysShowMain && ((Bodies[bodyid].BodyName.EndsWith(" A"))))  lShowInUI = true;
                else if (Evaluator.EvalSettings.AlwaysShowBIHighValue && Bodies[bodyid].Extra.BioInsightsHighValue) lShowInUI = true;
                else if (Bodies[bodyid].WorthMapping) lShowInUI = true;
                else if (Bodies[bodyid].WorthVisiting) lShowInUI = true;
                else if (Evaluator.EvalSettings.AlwaysShowWW && (Bodies[bodyid].BodyType.ToLower().Contains("water world"))) lShowInUI = true;
                else if (Evaluator.EvalSettings.AlwaysShowELW && (Bodies[bodyid].BodyType.ToLower().Contains("earth-like"))) lShowInUI = true;
                else if (Evaluator.EvalSettings.AlwaysShowAtmospherics && Bodies[bodyid].IsAtmospheric) lShowInUI = true;
                else if (Evaluator.EvalSettings.AlwaysShowNonAtmosphericsBios && !Bodies[bodyid].IsAtmospheric && Bodies[bodyid].Extra.BioCount > 0) lShowInUI = true;
                else if (Evaluator.EvalSettings.AlwaysShowAtmosphericsBios && Bodies[bodyid].IsAtmospheric && Bodies[bodyid].Extra.BioCount > 0) lShowInUI = true;
                else if (Evaluator.EvalSettings.AlwaysShowBIGalacticCodex && Bodies[bodyid].Extra.BioInsightsGalacticCodex) lShowInUI = true;
                else if (Evaluator.EvalSettings.AlwaysShowBIMarked && Bodies[bodyid].Extra.BioInsightsMarked) lShowInUI = true;
                else if (Evaluator.EvalSettings.AlwaysShowBIPersonalCodex && Bodies[bodyid].Extra.BioInsightsPersonalCodex) lShowInUI = true;
                else if (Evaluator.EvalSettings.AlwaysShowTerraformables && Bodies[bodyid].IsTerraformable) lShowInUI = true;
            }

            return lShowInUI;
        }
    }
}
