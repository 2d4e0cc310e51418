using System;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    /// <summary>
    /// Angle tests for mitering plate ends at the joints of a profile.
    /// </summary>
    public static class MitterByParameters
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// True when the pitch is a right angle turned to the given side: up (sine +1) when
        /// upward is true, down (sine -1) otherwise. Tells which of two meeting segments stands
        /// upright over the other.
        /// </summary>
        public static bool IsAngle90(double pitch, bool upward)
        {
            double sine = Math.Sin(pitch);
            return upward ? Math.Abs(sine - 1) < Tolerance : Math.Abs(sine + 1) < Tolerance;
        }
    }
}
