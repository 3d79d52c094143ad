/*
 * Keeps a set of orbiting bodies as parallel lists indexed by insertion order, with
 * BodyIDToIndexLookup mapping each body ID to that index. Add converts orbital elements into
 * kilometres, radians and seconds. UpdatePositions solves Kepler's equation for each body to get
 * its offset from the centre of its own orbit, then sums those offsets over each body's Parents to
 * get absolute positions. CheckForCollisions compares the absolute positions of pairs of Body-type
 * entries and appends Start and End events as pairs begin or stop overlapping. Positions must be
 * updated before collisions or distances are checked, since both read Absolute.
 */
using System.Numerics;

namespace OrreryLib;

public class Orrery
{
    public List<string> Name { get; set; }

    public List<OrreryElementType> Type { get; set; }

    public List<int> BodyID { get; set; }

    /// <summary>
    /// Stored as 2π minus the argument of periapsis in radians, so 90° is kept as 3π/2.
    /// </summary>
    public List<double> Periapsis { get; set; }

    /// <summary>
    /// Radians with the sign flipped by Add; AscendingNode is stored the same way.
    /// </summary>
    public List<double> OrbitalInclination { get; set; }

    public List<double> AscendingNode { get; set; }

    public List<double> MeanAnomaly { get; set; }

    public List<DateTime> MeanAnomalyDateTime { get; set; }

    /// <summary>
    /// Epoch of MeanAnomaly as OLE Automation days times 86400, which is seconds on the same scale
    /// that UpdatePositions takes its time in.
    /// </summary>
    public List<double> MeanAnomalyDateTimeAsDouble { get; set; }

    public List<double> OrbitalPeriod { get; set; }

    public List<double> Eccentricity { get; set; }

    public List<double> SemiMajorAxis { get; set; }

    /// <summary>
    /// Kilometres: Add divides the metre input by 1000, and barycentres get radius zero.
    /// </summary>
    public List<double> Radius { get; set; }

    /// <summary>
    /// IDs whose Relative offsets are added to the body's own to form Absolute; the list is not
    /// followed recursively, so it must name every ancestor that contributes.
    /// </summary>
    public List<List<int>> Parents { get; set; }

    public List<Matrix4x4> Angle { get; set; }

    /// <summary>
    /// Per body: argument of latitude, eccentric anomaly and true anomaly, in radians, from the
    /// last update.
    /// </summary>
    public List<Vec3> EcAngle { get; set; }

    /// <summary>
    /// Offset in km from the centre the body orbits, already rotated by node and inclination.
    /// </summary>
    public List<Vec3> Relative { get; set; }

    public List<Vec3> Absolute { get; set; }

    public Dictionary<int, int> BodyIDToIndexLookup { get; set; }

    /// <summary>
    /// Appended to by CheckForCollisions and never cleared there.
    /// </summary>
    public List<OrreryCollisionEvent> CollisionEvents { get; set; }
    
    /// <summary>
    /// Pairs of list indices, not body IDs, checked for overlap; built once and not rebuilt while
    /// non-empty.
    /// </summary>
    private List<(int, int)> _listOfBodiesToCompare;
    /// <summary>
    /// (r1 + r2)² for the entry of _listOfBodiesToCompare at the same position.
    /// </summary>
    private List<double>     _preCalcRadius;
    /// <summary>
    /// Positions in _listOfBodiesToCompare whose bodies overlapped at the last check, so that only
    /// transitions produce events.
    /// </summary>
    private HashSet<int>     _currentCollisions;
    /// <summary>
    /// Time given to the last UpdatePositions, stamped onto collision events.
    /// </summary>
    private double  _relativePositionsDateTime;

    public Orrery()
    {
        Initialise();
    }

    /// <summary>
    /// The orbital element lists and the lookup are assigned by reference, so both instances share
    /// them; only the position lists are new to this instance.
    /// </summary>
    public Orrery(Orrery o)
    {
        Initialise();
        Name                        = o.Name;
        Type                        = o.Type;
        BodyID                      = o.BodyID;
        Periapsis                   = o.Periapsis;
        OrbitalInclination          = o.OrbitalInclination;
        AscendingNode               = o.AscendingNode;
        MeanAnomaly                 = o.MeanAnomaly;
        MeanAnomalyDateTime         = o.MeanAnomalyDateTime;
        MeanAnomalyDateTimeAsDouble = o.MeanAnomalyDateTimeAsDouble;
        OrbitalPeriod               = o.OrbitalPeriod;
        Eccentricity                = o.Eccentricity;
        SemiMajorAxis               = o.SemiMajorAxis;
        Radius                      = o.Radius;
        Parents                     = o.Parents;
        BodyIDToIndexLookup         = o.BodyIDToIndexLookup;
        // One zeroed position slot per existing body keeps this instance's position lists the same
        // length as the shared lists.
        foreach (int p in BodyID)
        {
            Relative.Add(new Vec3(0.0,0.0,0.0));
            Absolute.Add(new Vec3(0.0,0.0,0.0));
            Angle.Add(new Matrix4x4());
            EcAngle.Add(new Vec3(0.0, 0.0, 0.0));
        }

        GenerateListOfBodiesToCompare();
    }

    /// <summary>
    /// Replaces every list and the collision state with new empty ones, so calling it on a
    /// populated instance discards all bodies.
    /// </summary>
    public void Initialise()
    {
        Name                        = new List<string>();
        Type                        = new List<OrreryElementType>();
        BodyID                      = new List<int>();
        Periapsis                   = new List<double>();
        OrbitalInclination          = new List<double>();
        AscendingNode               = new List<double>();
        MeanAnomaly                 = new List<double>();
        MeanAnomalyDateTime         = new List<DateTime>();
        MeanAnomalyDateTimeAsDouble = new List<double>();
        OrbitalPeriod               = new List<double>();
        Eccentricity                = new List<double>();
        SemiMajorAxis               = new List<double>();
        Radius                      = new List<double>();
        Parents                     = new List<List<int>>();
        Angle                       = new List<Matrix4x4>();
        EcAngle                     = new List<Vec3>();
        Relative                    = new List<Vec3>();
        Absolute                    = new List<Vec3>();
        BodyIDToIndexLookup         = new Dictionary<int, int>();
        _listOfBodiesToCompare      = new List<(int, int)>();
        _preCalcRadius              = new List<double>();
        CollisionEvents             = new List<OrreryCollisionEvent>();
        _currentCollisions          = new HashSet<int>();
    }

    public void Dispose()
    {
    }

    public void Add(int    tBodyID, string tName, OrreryElementType tType, double tPeriapsisDegrees, 
                    double tOrbitalInclinationDegrees, double tAscendingNodeDegrees,
                    double tMeanAnomalyDegrees, DateTime tMeanAnomalyDateTime, 
                    double tOrbitalPeriodSeconds, double tEccentricity, double tSemiMajorAxisMeters, 
                    double tRadiusMeters, List<int> tParents)
    {
        // A repeated body ID is ignored, and the first entry stays unchanged.
        if (!(BodyIDToIndexLookup.ContainsKey(tBodyID)))
        {
            // The new index equals the current count, which is where every parallel list below
            // appends, so all lists stay aligned.
            BodyIDToIndexLookup.Add(tBodyID,Name.Count());
            Radius.Add(tType == OrreryElementType.BaryCentre ? 0.0 : tRadiusMeters / 1000.0);
            SemiMajorAxis.Add(tSemiMajorAxisMeters / 1000.0);
            Eccentricity.Add(tEccentricity);
            OrbitalPeriod.Add(tOrbitalPeriodSeconds);
            MeanAnomaly.Add((tMeanAnomalyDegrees * Math.PI) / 180.0 );
            AscendingNode.Add(-(tAscendingNodeDegrees * Math.PI) / 180.0);
            OrbitalInclination.Add(-(tOrbitalInclinationDegrees * Math.PI) / 180.0);
            Type.Add(tType);
            Parents.Add(tParents);
            
            MeanAnomalyDateTime.Add(tMeanAnomalyDateTime);
            // Days since the OLE Automation epoch times 86400 gives seconds; the DateTime is
            // converted with no time-zone adjustment, while UpdateCurrentPositions uses UTC.
            MeanAnomalyDateTimeAsDouble.Add(tMeanAnomalyDateTime.ToOADate() * 86400.0);
            Name.Add(tName);
            BodyID.Add(tBodyID);
            
            Periapsis.Add((2.0 * Math.PI) - ((tPeriapsisDegrees * Math.PI) / 180.0));
            
            Angle.Add(new Matrix4x4());
            Relative.Add(new Vec3(0.0,0.0,0.0));
            Absolute.Add(new Vec3(0.0,0.0,0.0));
            EcAngle.Add(new Vec3(0.0, 0.0, 0.0));
        }
    }

    public void UpdateCurrentPositions()
    {
        UpdatePositions(DateTime.UtcNow.ToOADate() * 86400.0 , 0);
    }

    public void UpdatePositions(double tDateTimeDouble, double tang)
    {
        _relativePositionsDateTime = tDateTimeDouble;
        // All relative offsets are computed first, so the second pass can add any parent's offset
        // whatever the dictionary order; IDs of zero or below are skipped and keep their previous
        // positions.
        foreach (int i in BodyIDToIndexLookup.Keys)
        {
            if (i > 0)
            {
                UpdateRelativePosition(_relativePositionsDateTime, i);
            }
        }

        foreach (int i in BodyIDToIndexLookup.Keys)
        {
            if (i > 0)
            {
                int w = BodyIDToIndexLookup[i];
                Absolute[w] = Relative[w];
                // Each listed parent with a positive ID adds its offset; a parent ID that is not
                // in the lookup throws here, which GetMissingBodies can detect beforehand.
                for (int j = 0; j < Parents[w].Count; j++)
                {
                    int o = Parents[w][j];
                    if (o > 0)
                    {
                        Absolute[w] += Relative[BodyIDToIndexLookup[o]];
                    }
                }
            }
        }
    }

    private void UpdateRelativePosition(double tDateTimeDouble, int bodyid)
    {
        int i = BodyIDToIndexLookup[bodyid];
        double AscendingNodeSpace  = AscendingNode[i];
        double PeriapsisSpace      = Periapsis[i];
        double InclinationSpace    = OrbitalInclination[i];
        double _EccentricAnomaly   = EccentricAnomaly(tDateTimeDouble,
                                                      MeanAnomalyDateTimeAsDouble[i],
                                                        OrbitalPeriod[i],
                                                        MeanAnomaly[i],
                                                        Eccentricity[i]);
        // X1 and X2 are the position in the orbital plane measured from the focus, with X1
        // pointing to periapsis; for e = 0 they reduce to a·cos E and a·sin E, giving true anomaly
        // E and distance a.
        double X1                  = SemiMajorAxis[i] * (Math.Cos(_EccentricAnomaly) - Eccentricity[i]);
        double X2                  = SemiMajorAxis[i] * (Math.Sin(_EccentricAnomaly) * Math.Sqrt(1 - Math.Pow(Eccentricity[i], 2.0)));
        double TrueAnomaly         = Math.Atan2(X2, X1);
        double Mag                 = Math.Sqrt((X1 * X1) + (X2 * X2));
        // Argument of latitude: the angle from the ascending node to the body.
        double A                   = PeriapsisSpace + TrueAnomaly;

        // Rotates the in-plane position by node and inclination; with both zero this gives
        // (Mag·cos A, Mag·sin A, 0).
        Relative[i] = new Vec3(Mag * ((Math.Cos(AscendingNodeSpace) * Math.Cos(A)) - (Math.Sin(AscendingNodeSpace) * Math.Sin(A) * Math.Cos(InclinationSpace))),
                                Mag * ((Math.Sin(AscendingNodeSpace) * Math.Cos(A)) + (Math.Cos(AscendingNodeSpace) * Math.Sin(A) * Math.Cos(InclinationSpace))),
                                Mag * ((Math.Sin(A) * Math.Sin(InclinationSpace))));

        EcAngle[i] = new Vec3(A, _EccentricAnomaly, TrueAnomaly);
        Angle[i]   = Relative[i].CalculateRotationMatrix();
    }

    /// <summary>
    /// Advances the epoch mean anomaly by the elapsed fraction of a period: with a period of 100 s
    /// and 250 s elapsed, 50 s remain, which is half an orbit and adds π. Times before the epoch
    /// give a negative remainder, and a zero period gives NaN.
    /// </summary>
    private double MeanAnomalyAtDateTime(double theTime, double theMeanAnomalyDateTime, double theOrbitalPeriod, double theMeanAnomaly)
    {
        double M    = ((theTime - theMeanAnomalyDateTime) % theOrbitalPeriod);
               M    = (M / theOrbitalPeriod) * 2.0 * Math.PI;
        return theMeanAnomaly + M;
    }

    /// <summary>
    /// Solves Kepler's equation M = E − e·sin E by Newton's method from a third-order starting
    /// guess, stopping when a step falls below 1e-8 or after 21 steps, and returning the last
    /// estimate either way.
    /// </summary>
    private double EccentricAnomaly(double theTime, double theMeanAnomalyDateTime, double theOrbitalPeriod, double theMeanAnomaly, double theEccentricity)
    {
        double MeanAnomaly = MeanAnomalyAtDateTime(theTime, theMeanAnomalyDateTime, theOrbitalPeriod, theMeanAnomaly);

        int    c  = 0;
        double EN = MeanAnomaly + theEccentricity * Math.Sin(MeanAnomaly) * (1 + theEccentricity * Math.Cos(MeanAnomaly));
        while (true)
        {
            double newEN = EN - (((EN - (theEccentricity * Math.Sin(EN)) - MeanAnomaly) / (1.0 - (theEccentricity * Math.Cos(EN)))));
            double delta = Math.Abs(newEN - EN);
            EN = newEN;

            if (Math.Abs(delta) < 0.00000001)
            {
                break;
            }
            c += 1;
            if (c > 20)
            {
                break;
            }
        }

        return EN;
    }

    public bool CheckForCollisions()
    {
        return CheckForCollisions(-1);
    }
    
    /// <summary>
    /// Checks the single pair at position arg in the comparison list, or every pair when arg is -1,
    /// and returns true if any pair stopped overlapping during this call.
    /// </summary>
    public bool CheckForCollisions(int arg)
    {
        var collisionEnded = false;
        // The list is built on first use; bodies added after it is built are not included.
        if (_listOfBodiesToCompare.Count == 0)
        {
            GenerateListOfBodiesToCompare();
        }

        var count = arg == -1 ? _listOfBodiesToCompare.Count : arg + 1;
        
        for (var i = (arg == -1 ? 0 : arg); i < count; i++)
        { 
            // These are list indices, so events carry indices in Body1 and Body2, not body IDs.
            int body1 = _listOfBodiesToCompare[i].Item1;
            int body2 = _listOfBodiesToCompare[i].Item2;
            
            var distanceSquared = (Absolute[body1].x - Absolute[body2].x) * (Absolute[body1].x - Absolute[body2].x) +
                                  (Absolute[body1].y - Absolute[body2].y) * (Absolute[body1].y - Absolute[body2].y) + 
                                  (Absolute[body1].z - Absolute[body2].z) * (Absolute[body1].z - Absolute[body2].z);
            
            var radiiSquared = _preCalcRadius[i];
            // Exactly touching counts as no collision.
            if (radiiSquared <= distanceSquared)
            {
                // no collision
                if (_currentCollisions.Contains(i))
                {
                    _currentCollisions.Remove(i);
                    collisionEnded = true;
                    CollisionEvents.Add(
                        new OrreryCollisionEvent()
                        {
                            ListPtr        = i,
                            EventType      = OrreryCollisionEventType.End,
                            Body1          = body1,
                            Body2          = body2,
                            DateTimeAsDouble = _relativePositionsDateTime
                        }
                    );
                }
            }
            else
            {
                // collision
                if (!_currentCollisions.Contains(i))
                {
                    // Start is emitted only on the transition into overlap, so a pair that stays
                    // overlapping adds no further events.
                    _currentCollisions.Add(i);
                    CollisionEvents.Add(
                        new OrreryCollisionEvent()
                        {
                            ListPtr        = i,
                            EventType      = OrreryCollisionEventType.Start,
                            Body1          = body1,
                            Body2          = body2,
                            DateTimeAsDouble = _relativePositionsDateTime
                        }
                    );
                }
            }
        }

        return collisionEnded;
    }

    private void GenerateListOfBodiesToCompare()
    {
        // Pairs run in ascending ID order with body1 < body2, so each unordered pair of Body-type
        // entries appears once; barycentres and other types are left out.
        foreach (var body1 in BodyIDToIndexLookup.Keys.OrderBy(x => x))
        {
            var laterBodies = BodyIDToIndexLookup.Keys.OrderBy(x => x).Where(x => x > body1);
            foreach (int body2 in laterBodies)
            {
                int i = BodyIDToIndexLookup[body1];
                int ii = BodyIDToIndexLookup[body2];
                if (Type[i] == OrreryElementType.Body && Type[ii] == OrreryElementType.Body)
                {
                    _listOfBodiesToCompare.Add((i,ii));
                    // Radii of 3 and 4 km store 49, which is compared against the squared distance
                    // so no square root is needed.
                    _preCalcRadius.Add((Radius[i] + Radius[ii]) * (Radius[i] + Radius[ii]));
                }
            }
        }
    }

    public bool IsComplete
    {
        get { return GetMissingBodies.Count == 0; }
    }

    public double DistanceLYBetween(int b1, int b2)
    {
        int i = BodyIDToIndexLookup[b1];
        int ii = BodyIDToIndexLookup[b2];

        // Euclidean distance in km divided by the speed of light in km/s, so the result is in
        // light-seconds.
        double d = Math.Sqrt(((Absolute[i].x - Absolute[ii].x) * (Absolute[i].x - Absolute[ii].x)) +
                             ((Absolute[i].y - Absolute[ii].y) * (Absolute[i].y - Absolute[ii].y)) +
                             ((Absolute[i].z - Absolute[ii].z) * (Absolute[i].z - Absolute[ii].z))) / 299792.458;
        return d;
    }
        
    public HashSet<int> GetMissingBodies
    {
        get
        {
            // Collects every parent ID that some body references but that was never added;
            // IsComplete is true only when this set is empty.
            HashSet<int> hs = new HashSet<int>();
            foreach (var o in Parents)
            {
                foreach (var x in o)
                {
                    if (!(BodyIDToIndexLookup.ContainsKey(x)))
                    {
                        hs.Add(x);
                    }
                }
            }

            return hs;
        }
    }
}
