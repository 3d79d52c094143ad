// OrreryLib example: a star, a planet around a barycentre and a moon on an eccentric orbit that
// grazes the planet; positions at two times, a collision check and the distance between two bodies.
using System;
using System.Collections.Generic;
using OrreryLib;

var epoch = new DateTime(2026, 1, 1, 0, 0, 0, DateTimeKind.Utc);
double day = 86400;
var orrery = new Orrery();
// BodyID, name, type, periapsis, inclination, ascending node, mean anomaly (degrees) at the epoch,
// period (s), eccentricity, semi-major axis (m), radius (m), parents (nearest first)
orrery.Add(0, "Star", OrreryElementType.Body, 0, 0, 0, 0, epoch, 0, 0, 0, 7e8, new List<int>());
orrery.Add(1, "Barycentre", OrreryElementType.BaryCentre, 0, 0, 0, 0, epoch, 365 * day, 0.01, 1.5e11, 0, new List<int> { 0 });
orrery.Add(2, "Planet", OrreryElementType.Body, 90, 1, 0, 0, epoch, 27 * day, 0.05, 4.6e6, 6.4e6, new List<int> { 1, 0 });
orrery.Add(3, "Moon", OrreryElementType.Body, 0, 5, 0, 0, epoch, 27 * day, 0.8, 2e7, 1.7e6, new List<int> { 2, 1, 0 });
Console.WriteLine($"Complete: {orrery.IsComplete}");

foreach (double days in new[] { 0.0, 13.5 })
{
    orrery.UpdatePositions((epoch.ToOADate() + days) * 86400.0, 0);
    Console.WriteLine($"Day {days}:");
    foreach (int bodyId in new[] { 1, 2, 3 })
    {
        Vec3 position = orrery.Absolute[orrery.BodyIDToIndexLookup[bodyId]];
        Console.WriteLine($"  {orrery.Name[orrery.BodyIDToIndexLookup[bodyId]],-10} x={position.x,16:F0} y={position.y,16:F0} z={position.z,14:F0} km");
    }
    orrery.CheckForCollisions();
    Console.WriteLine($"  DistanceLYBetween(Planet, Moon) = {orrery.DistanceLYBetween(2, 3):F4}");
}
foreach (OrreryCollisionEvent collision in orrery.CollisionEvents)
    Console.WriteLine($"Collision {collision.EventType}: {orrery.Name[collision.Body1]} and {orrery.Name[collision.Body2]} at {DateTime.FromOADate(collision.DateTimeAsDouble / 86400.0):u}");
