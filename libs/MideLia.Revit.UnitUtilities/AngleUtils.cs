using System;

namespace MideLia.Revit.UnitUtilities
{
    /// <summary>
    /// Angles between the degrees shown to the user and the radians the host stores.
    /// </summary>
    public static class AngleUtils
    {
        public static double DegreesToRadians(this double degrees)
        {
            return degrees * Math.PI / 180.0;
        }
    }
}
