/*
 * Checks OrreryLib's orbit model on small hand-built systems. Bodies are added with their orbital
 * values and a parent chain, and UpdatePositions moves every body to a time given in seconds. The
 * tests then read the per-body Relative, Absolute and Angle positions, the recorded collision
 * events, distances, missing parents and the solution of Kepler's equation.
 */
using OrreryLib;

namespace Evaluator.Tests
{
    public class OrreryTests
    {
        private const double Period = 86400;
        private static readonly DateTime Epoch = new DateTime(2026, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        /// <summary>
        /// An OLE Automation date counts days, so multiplying by 86400 gives the epoch in seconds,
        /// the scale UpdatePositions and the collision times use.
        /// </summary>
        private static readonly double EpochSeconds = Epoch.ToOADate() * 86400.0;

        /// <summary>
        /// A star (0), a barycentre (1) around it, a planet (2) around the barycentre and a moon (3) around the planet.
        /// </summary>
        private static Orrery System(double planetEccentricity = 0, double starRadiusMeters = 1000)
        {
            var orrery = new Orrery();
            orrery.Add(0, "Star", OrreryElementType.Body, 0, 0, 0, 0, Epoch, 0, 0, 0, starRadiusMeters, new List<int>());
            orrery.Add(1, "Bary", OrreryElementType.BaryCentre, 0, 0, 0, 90, Epoch, 10 * Period, 0, 1e9, 0, new List<int> { 0 });
            // The parent list runs from the direct parent up to the root: the planet orbits
            // barycentre 1, which orbits star 0.
            orrery.Add(2, "Planet", OrreryElementType.Body, 0, 0, 0, 0, Epoch, Period, planetEccentricity, 1e8, 1000, new List<int> { 1, 0 });
            orrery.Add(3, "Moon", OrreryElementType.Body, 0, 10, 0, 0, Epoch, Period / 4, 0, 1e6, 1000, new List<int> { 2, 1, 0 });
            return orrery;
        }

        private static void Near(Vec3 expected, Vec3 actual)
        {
            Assert.True(expected.DistanceTo(actual) < 1e-3, $"{expected.x},{expected.y},{expected.z} <> {actual.x},{actual.y},{actual.z}");
        }

        [Fact]
        public void Positions_CircularOrbitReturnsAfterAPeriod_AndParentsAddUp()
        {
            Orrery orrery = System();
            orrery.UpdatePositions(EpochSeconds + 1000, 0);
            Vec3 planet = orrery.Relative[2];
            // A body's absolute position is its own offset plus its parents'. The star stays at
            // the origin, so the barycentre's offset is also its absolute position.
            Near(planet + orrery.Relative[1], orrery.Absolute[2]);
            Near(orrery.Relative[3] + orrery.Absolute[2], orrery.Absolute[3]);
            // A circular orbit of 1e8 m sits 1e5 units from its parent, so positions are in
            // kilometres.
            Assert.Equal(1e5, orrery.Relative[2].DistanceTo(new Vec3(0, 0, 0)), 3);
            Near(planet * 1e-5f, new Vec3(-1, 0, 0).Rotate(orrery.Angle[2]));

            orrery.UpdatePositions(EpochSeconds + 1000 + Period, 0);
            Near(planet, orrery.Relative[2]);
            Near(new Vec3(0, 0, 0), orrery.Absolute[0]);
        }

        [Fact]
        public void Collisions_StartWhenBodiesOverlap_AndEndWhenTheyPart()
        {
            // The planet's eccentric orbit around the barycentre brings it into the star's reach at periapsis only.
            Orrery orrery = new Orrery();
            // With 1e8 m and e = 0.5, the planet comes within 1e8 × (1 − 0.5) = 5e7 m of the star,
            // inside its 6e7 m radius, and swings out to 1.5e8 m on the far side.
            orrery.Add(0, "Star", OrreryElementType.Body, 0, 0, 0, 0, Epoch, 0, 0, 0, 6e7, new List<int>());
            orrery.Add(1, "Planet", OrreryElementType.Body, 0, 0, 0, 0, Epoch, Period, 0.5, 1e8, 1000, new List<int> { 0 });

            orrery.UpdatePositions(EpochSeconds, 0);
            Assert.False(orrery.CheckForCollisions());
            orrery.UpdatePositions(EpochSeconds + Period / 2, 0);
            Assert.True(orrery.CheckForCollisions());
            orrery.UpdatePositions(EpochSeconds + Period, 0);
            Assert.False(orrery.CheckForCollisions());

            // The three calls are expected to leave three events, Start, End, Start; the End is
            // the one stamped with the pair (0, 1) and the half-period time in seconds.
            Assert.Equal(new[] { OrreryCollisionEventType.Start, OrreryCollisionEventType.End, OrreryCollisionEventType.Start },
                orrery.CollisionEvents.Select(collision => collision.EventType).ToArray());
            Assert.Equal((0, 1, EpochSeconds + Period / 2), (orrery.CollisionEvents[1].Body1, orrery.CollisionEvents[1].Body2, orrery.CollisionEvents[1].DateTimeAsDouble));
        }

        [Fact]
        public void DistanceBetween_IsTheKilometresOver299792458()
        {
            Orrery orrery = System();
            orrery.UpdatePositions(EpochSeconds, 0);
            double kilometres = orrery.Absolute[3].DistanceTo(orrery.Absolute[0]);
            // 299792.458 km/s is the speed of light, so the value is the distance in
            // light-seconds.
            Assert.Equal(kilometres / 299792.458, orrery.DistanceLYBetween(3, 0), 9);
        }

        [Fact]
        public void MissingParents_AreListed_UntilAdded()
        {
            var orrery = new Orrery();
            orrery.Add(2, "Planet", OrreryElementType.Body, 0, 0, 0, 0, Epoch, Period, 0, 1e8, 1000, new List<int> { 1, 0 });
            // Parents named in a chain but not yet added are listed, and adding them all makes the
            // orrery complete.
            Assert.Equal(new HashSet<int> { 1, 0 }, orrery.GetMissingBodies);
            Assert.False(orrery.IsComplete);

            orrery = System();
            Assert.True(orrery.IsComplete);
        }

        [Fact]
        public void EccentricAnomaly_SolvesKeplersEquation_BeforeAndAfterTheReference()
        {
            var element = new OrreryElement("Planet", 2, OrreryElementType.Body, 0, 0, 0, 30, Epoch, Period, 0.6, 1e8, 1000, new List<int> { 0 });
            foreach (double seconds in new[] { 12345.0, -12345.0 })
            {
                DateTime time = Epoch.AddSeconds(seconds);
                double anomaly = element.EccentricAnomaly(time);
                // Kepler's equation M = E − e sin E, with e = 0.6, must hold both after and before
                // the reference time.
                Assert.Equal(element.MeanAnomalyAtDateTime(time), anomaly - 0.6 * Math.Sin(anomaly), 7);
            }
            // The mean anomaly repeats every Period, so −12345 s matches Period − 12345 s.
            Assert.Equal(element.MeanAnomalyAtDateTime(Epoch.AddSeconds(-12345)), element.MeanAnomalyAtDateTime(Epoch.AddSeconds(Period - 12345)), 9);
        }
    }
}
