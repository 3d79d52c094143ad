/*
 * Describes one orbiting body or barycentre by its orbital elements and places it in its orbit at
 * a given time. The full constructor converts degrees to radians and metres to kilometres.
 * MeanAnomalyAtDateTime advances the stored mean anomaly from its reference time, and
 * EccentricAnomaly passes that result to an iterative solver.
 */
using System;
using System.Collections.Generic;

namespace OrreryLib
{
    public class OrreryElement
    {
        public string Name { get; set; }
        public int BodyID { get; set; }
        public OrreryElementType Type { get; set; }

        public double Periapsis { get; set; }
        public double OrbitalInclination { get; set; }
        public double AscendingNode { get; set; }

        public double MeanAnomaly { get; set; }
        public DateTime MeanAnomalyDateTime { get; set; }
        public double OrbitalPeriod { get; set; }

        public double Eccentricity { get; set; }
        public double SemiMajorAxis { get; set; }

        public double Radius { get; set; }

        public List<int> Parents { get; set; }

        public OrreryElement()
        {
            Name = "";
            Parents = new List<int>();
        }

        public OrreryElement(string tName, int tBodyID, OrreryElementType tType,
            double tPeriapsisDegrees, double tOrbitalInclinationDegrees, double tAscendingNodeDegrees,
            double tMeanAnomalyDegrees, DateTime tMeanAnomalyDateTime, double tOrbitalPeriodSeconds,
            double tEccentricity, double tSemiMajorAxisMeters, double tRadiusMeters, List<int> tParents)
        {
            Name = tName;
            BodyID = tBodyID;
            Type = tType;

            // Angles are stored in radians; periapsis is mirrored as 2π minus the value, so 90°
            // becomes 3π/2, while inclination and ascending node are negated.
            Periapsis = (2 * Math.PI) - (tPeriapsisDegrees * Math.PI / 180);
            OrbitalInclination = -(tOrbitalInclinationDegrees * Math.PI / 180);
            AscendingNode = -(tAscendingNodeDegrees * Math.PI / 180);

            MeanAnomaly = tMeanAnomalyDegrees * Math.PI / 180;
            MeanAnomalyDateTime = tMeanAnomalyDateTime;
            OrbitalPeriod = tOrbitalPeriodSeconds;

            SemiMajorAxis = tSemiMajorAxisMeters / 1000;
            Eccentricity = tEccentricity;

            // Barycentres get zero radius whatever is passed; other bodies, like the semi-major
            // axis, go from metres to kilometres.
            Radius = Type == OrreryElementType.BaryCentre ? 0 : tRadiusMeters / 1000;

            Parents = tParents;
        }

        public double MeanAnomalyAtDateTime(DateTime theTime) 
        {
            // Get the time in seconds since the reference point
            TimeSpan timeSinceReference = theTime - MeanAnomalyDateTime;
            double timeSinceInSeconds = timeSinceReference.TotalSeconds;
            
            // We want time since to be 0 - 1 times the orbital period
            // So it's either the reference time itself, or the time before.
            if (timeSinceInSeconds < 0)
            {
                timeSinceInSeconds += OrbitalPeriod;
            }

            // Turns the fraction of a period elapsed into an angle: with a 100 s period and 250 s
            // since the reference, 250 % 100 = 50, which is half a period and gives π.
            var timeAngle = ((timeSinceInSeconds % OrbitalPeriod) / OrbitalPeriod) * 2 * Math.PI;
            // add the angle to the mean anomaly of the element, and re-normalise to 2pi

            return (MeanAnomaly + timeAngle) % (2 * Math.PI);
        }

        // See https://planetcalc.com/7896/
        public double EccentricAnomaly(DateTime theTime)
        {
            double Me = MeanAnomalyAtDateTime(theTime);
            int nMax = 20;
            // Solves Kepler's equation E − e·sin E = M by Newton's method, starting from a
            // second-order guess.
            double E = Me + Eccentricity * Math.Sin(Me) * (1 + Eccentricity * Math.Cos(Me)), mEnew;
            double epsilon = 0.00000001;

            int nIt = 0;

            // epsilon starts at exactly 1e-8 so the first pass runs; the loop ends once a step
            // changes E by less than 1e-8 or after 21 passes.
            while ((nIt <= nMax) && (Math.Abs(epsilon) >= 1e-8))
            {
                mEnew = E - (E - Eccentricity * Math.Sin(E) - Me) / (1 - Eccentricity * Math.Cos(E));
                epsilon = Math.Abs(mEnew - E);
                E = mEnew;
                nIt++;
            }
            return E;
        }
    }
}
