namespace Evaluator
{
    using Observatory.Framework.Files.Journal;
    using System;
    using static global::Evaluator.Evaluator;

    /// <summary>
    /// A Body from a Journal Scan.
    /// </summary>
    public class Body
    {
        const double MAPPING_MULTIPLIER_FD_FM = 3.699622554d;
        const double MAPPING_MULTIPLIER_FM = 8.0956d;
        const double MAPPING_MULTIPLIER = 3.3333333333d;
        public const double FIRST_DISCOVERY_MULTIPLIER = 2.6d;
        const double MAPPING_MULTIPLIER_EFFICIENCY = 1.25d;
        const double MINIMUM_BODY_VALUE = 500;
        const double MINIMUM_ODYSSEY_BONUS = 555;
        const double MAPPING_MULTIPLIER_ODYSSEY = 0.3d;
        const double CONST_Q = 0.56591828d;
        const double FLEET_CARRIER_MULTIPLIER = 0.75d;
        const double STAR_FACTOR = 66.25;
        const double GRAVITY = 9.80665;

        private double k;
        private double tk;

        /// <summary>
        /// Is the Body a Star?
        /// </summary>
        public bool IsStar { get; set; } = false;

        /// <summary>
        /// Was the Body discovered before the scan?
        /// </summary>
        public bool WasDiscovered { get; set; } = false;

        /// <summary>
        /// Can the Body be landed on?
        /// </summary>
        public bool IsLandable { get; set; } = false;

        /// <summary>
        /// Does the Body have Volcanism?
        /// </summary>
        public bool HasVolcanism
        {
            get
            {
                return IsLandable && Extra.GeoCount != 0 && (Extra.GeoCount > 0 || (Extra.GeoCount == -1 && !string.IsNullOrEmpty(Volcanism)));
            }
        }

        /// <summary>
        /// Was the Body mapped before the scan?
        /// </summary>
        public bool WasMapped { get; set; } = false;

        /// <summary>
        /// Was the Body footfalled before the scan? (Only from Odyssey)
        /// </summary>
        public bool WasFootfalled { get; set; } = false;

        /// <summary>
        /// Is the Body (to be) mapped?
        /// </summary>
        public bool IsMapped { get; set; } = false;

        /// <summary>
        /// Is the Body (to be) mapped efficiently?
        /// </summary>
        public bool IsMappedEfficiently { get; set; } = false;

        /// <summary>
        /// Type of the Body.
        /// </summary>
        public string BodyType { get; set; }

        /// <summary>
        /// Is this Body Terraformable?
        /// </summary>
        public bool IsTerraformable { get; set; } = false;

        /// <summary>
        /// Is this body from the Odyssey mod?
        /// </summary>
        public bool IsOdyssey { get; set; } = false;

        /// <summary>
        /// Does the landable Body have an atmosphere? (Only from Odyssey)
        /// </summary>
        public bool IsAtmospheric { get; set; } = false;

        /// <summary>
        /// Mass of the Body.
        /// </summary>
        /// <remarks>Is in <b>Earth masses</b> for a <paramref name="IsStar"/> <see langword="false"/> or in
        /// <b>Solar mass</b> for a <paramref name="IsStar"/> <see langword="true"/>.</remarks>
        public double Mass { get; set; } = 1d;

        /// <summary>
        /// Name of the Body.
        /// </summary>
        public string BodyName { get; set; }

        /// <summary>
        /// Volcanism type of the Body.
        /// </summary>
        public string Volcanism { get; set; }

        /// <summary>
        /// ID of the Body.
        /// </summary>
        public int BodyID { get; set; }

        /// <summary>
        /// 1/3 of the possible maximum value when the Body is (to be) mapped, but not first discovered, not first mapped and not efficiently.
        /// </summary>
        /// <remarks>This value is used to sum up the possible value for a system and the final value
        /// when all planets are first discovered, but not first mapped.</remarks>
        public int MainBonusValue { get; set; } = 0;

        /// <summary>
        /// Value of the Body, when it is efficiently first discovered and mapped.
        /// </summary>
        /// <remarks>This value is used to sort the final list of bodies and mark the high value bodies.</remarks>
        public int PotentialMaxValue { get; set; } = 0;

        /// <summary>
        /// Current value of the Body. Value which can currently be achieved for a <paramref name="IsStar"/> <see langword="false"/>.
        /// </summary>
        public int CurrentValue { get; set; } = 0;

        /// <summary>
        /// Distance from the point where the FSS was entered.
        /// </summary>
        /// <remarks>This value is in light seconds.</remarks>
        public double Distance { get; set; }

        /// <summary>
        /// Body gravity.
        /// </summary>
        public double Gravity { get; set; }

        /// <summary>
        /// Route Order for visiting
        /// </summary>
        public int VisitOrder { get; set; } = 0;

        /// <summary>
        /// Overridden result, true for worth mapping. null for ignoring it.
        /// </summary>
        public bool? OverrideIsWorthMapping { get; set; } = null;

        /// <summary>
        /// Body extra information. Calculated by this plugin.
        /// </summary>
        public BodyExtra Extra { get; set; }

        /// <summary>
        /// <see langword="true"/> if the Body is worth mapping.
        /// </summary>
        /// <remarks>Checks the upper difference limit as specified in <see href="P:Evaluator.EvalSettings"/> too.</remarks>
        public bool WorthMapping
        {
            get
            {
                if (OverrideIsWorthMapping.HasValue) return OverrideIsWorthMapping.Value;

                if (IsStar) return false;

                var withinMaxDistance = false;

                if (PotentialMaxValue >= EvalSettings.MinimumValueForWorthMapping || EvalSettings.MinimumValueForWorthMapping == 0)
                {
                    var bodyType = BodyType.ToLower();

                    if (bodyType == "earth-like body")
                        withinMaxDistance = Distance <= EvalSettings.MaxDistanceELW || EvalSettings.MaxDistanceELW == 0;
                    else if (bodyType == "water world")
                        withinMaxDistance = Distance <= EvalSettings.MaxDistanceWW || EvalSettings.MaxDistanceWW == 0;
                    else if (bodyType == "ammonia world")
                        withinMaxDistance = Distance <= EvalSettings.MaxDistanceAW || EvalSettings.MaxDistanceAW == 0;
                    else
                        withinMaxDistance = Distance <= EvalSettings.MaxDistanceOther || EvalSettings.MaxDistanceOther == 0;
                }

                if (withinMaxDistance) return true;

                //personal codex
                if (EvalSettings.BIPersonalCodexWorthMapping && Extra.BioInsightsPersonalCodex) return true;

                //galactic codex
                if (EvalSettings.BIGalacticCodexWorthMapping && Extra.BioInsightsGalacticCodex) return true;

                //high value bio
                if (EvalSettings.BIHighValueWorthMapping && Extra.BioInsightsHighValue) return true;

                //marked bio
                if (EvalSettings.BIMarkedWorthMapping && Extra.BioInsightsMarked) return true;

                //atmospheric with bios
                if (EvalSettings.IncludeAtmosphericBio && IsAtmospheric && Extra.BioCount > 0) return true;

                return false;
            }
        }

        /// <summary>
        /// is worth visiting for whatever reason
        /// </summary>
        public bool WorthVisiting
        {
            get
            {
                if (OverrideIsWorthMapping.HasValue) return OverrideIsWorthMapping.Value;

                return Extra.PluginWorthVisiting;
            }
        }

        /// <summary>
        /// has been visited already
        /// </summary>
        public bool WasVisited
        {
            get
            {
                if (!IsMapped)
                {
                    return Extra.PluginBodyVisited;
                }
                return true;
            }
        }
        
        /// <summary>
        /// Creates a new Body.
        /// </summary>
        /// <param name="scan">The Journal Scan event.</param>
        /// <param name="extra">The <see cref="BodyExtra" />.</param>
        /// <param name="theIsOdyssey">Is the Body from Odyssey?</param>
        public Body(Scan scan, bool theIsOdyssey, BodyExtra extra)
        {
            Extra = extra;

            IsStar = !string.IsNullOrEmpty(scan.StarType);

            BodyType = IsStar ? scan.StarType : scan.PlanetClass;

            IsTerraformable = !IsStar && scan.TerraformState.StartsWith("Terraformable");            

            IsOdyssey = theIsOdyssey;

            Mass = IsStar ? scan.StellarMass : scan.MassEM;

            BodyName = scan.BodyName;

            BodyID = scan.BodyID;

            Distance = scan.DistanceFromArrivalLS;
            
            WasDiscovered = scan.WasDiscovered;

            IsLandable = scan.Landable;

            Gravity = IsLandable ? (scan.SurfaceGravity / GRAVITY) : 0;

            k = this.GetK(false);

            WasMapped = scan.WasMapped;

            WasFootfalled = scan.WasFootfalled;

            Volcanism = scan.Volcanism;

            VisitOrder = 0;

            if (scan.ScanType == "Detailed" && Extra.GeoCount == -1)
            {
                Extra.GeoCount = 0;
            }

            IsMapped = false;
            IsMappedEfficiently = false;

            tk = IsStar || !IsTerraformable ? 0 : this.GetK(true);

            IsAtmospheric = IsOdyssey && !string.IsNullOrEmpty(scan.PlanetClass) && !string.IsNullOrEmpty(scan.AtmosphereType) && scan.AtmosphereType != "None" && scan.Landable && scan.SurfacePressure > 0f;

            UpdateValues();
        }

        
        /// <summary>
        /// Updates the values based on the mapping preferences.
        /// </summary>
        public void UpdateValues()
        {
            MainBonusValue = IsStar ? GetStarValue(k, Mass, IsFirstDiscoverer, false) / 3 : Math.Max(GetPlanetValue(k + tk, Mass, IsFirstDiscoverer, false, false, false, false, false) / 3, (int)MINIMUM_BODY_VALUE);
            CurrentValue = IsStar ? GetStarValue(k, Mass, IsFirstDiscoverer, false) : GetPlanetValue(k + tk, Mass, IsFirstDiscoverer, IsMapped, IsFirstMapper, IsMappedEfficiently, IsOdyssey, false);
            PotentialMaxValue = IsStar ? GetStarValue(k, Mass, IsFirstDiscoverer, false) : GetPlanetValue(k + tk, Mass, IsFirstDiscoverer, true, !WasMapped, true, IsOdyssey, false);
            if (PotentialMaxValue >= EvalSettings.MinimumValueForWorthMapping)
                Extra.IsHighValue = true;
            else
                Extra.IsHighValue = false;
        }

        /// <summary>
        /// Is the first discovery?
        /// </summary>
        public bool IsFirstDiscoverer => !WasDiscovered;

        /// <summary>
        /// Is the first mapper?
        /// </summary>
        public bool IsFirstMapper => !WasMapped && IsMapped;

        /// <summary>
        /// Gets the k value.
        /// </summary>
        /// <param name="terraforming">if set to <c>true</c> [terraforming].</param>
        private double GetK(bool terraforming)
        {
            double result = 0;

            if (IsStar)
            {
                if (BodyType == "a" || BodyType == "b")
                    result = 22628;
                else if (BodyType.StartsWith("ab"))
                    result = 14057;
                else if (BodyType == "ba")
                    result = 80.5;
                else
                    result = 1200;
            }
            else
            {
                switch (BodyType.ToLower())
                {
                    case "water world":
                        result = terraforming ? 116295 : 64831;
                        break;
                    case "ammonia world":
                        result = terraforming ? 0 : 96932;
                        break;
                    case "earth-like body":
                        result = terraforming ? 0 : 181126;
                        break;
                    case "metal-rich body":
                        result = terraforming ? 105678 : 21790;
                        break;
                    case "high metal content":
                    case "gas giant":
                        result = terraforming ? 100677 : 9654;
                        break;
                    case "sudarsky class v gas giant":
                        result = terraforming ? 0 : 1656;
                        break;
                    default:
                        result = terraforming ? 93328 : 300;
                        break;
                }
            }

            return result;
        }

        private static int GetStarValue(double k, double mass, bool isFirstDiscoverer, bool isFleetCarrierSale)
        {
            return (int)Math.Round((k + (k * mass / STAR_FACTOR)) * (isFirstDiscoverer ? FIRST_DISCOVERY_MULTIPLIER : 1) * (isFleetCarrierSale ? FLEET_CARRIER_MULTIPLIER : 1));
        }

        private static int GetPlanetValue(double k, double mass, bool isFirstDiscoverer, bool isMapped, bool isFirstMapped, bool withEfficiencyBonus, bool isOdyssey, bool isFleetCarrierSale)
        {
            double value;
            double mappingMultiplier = 1;

            if (isMapped)
            {
                if (isFirstDiscoverer & isFirstMapped)
                    mappingMultiplier = MAPPING_MULTIPLIER_FD_FM;
                else if (isFirstMapped)
                    mappingMultiplier = MAPPING_MULTIPLIER_FM;
                else
                    mappingMultiplier = MAPPING_MULTIPLIER;
            }

            value = (k + k * CONST_Q * Math.Pow(mass, 0.2)) * mappingMultiplier;

            if (isMapped)
            {
                if (isOdyssey)
                {
                    value = value + Math.Max(value * MAPPING_MULTIPLIER_ODYSSEY, MINIMUM_ODYSSEY_BONUS);
                }
                if (withEfficiencyBonus) value *= MAPPING_MULTIPLIER_EFFICIENCY;
            }

            value = Math.Max(Body.MINIMUM_BODY_VALUE , value);
            value *= (isFirstDiscoverer ? FIRST_DISCOVERY_MULTIPLIER : 1);

            value *= (isFleetCarrierSale ? FLEET_CARRIER_MULTIPLIER : 1);

            return (int)Math.Round(value);
        }

    }
}
