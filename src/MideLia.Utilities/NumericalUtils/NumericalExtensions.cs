using System;

namespace MideLia.Utilities.NumericalUtils
{
    /// <summary>
    /// Parity of integers and tests of angles (radians) for the axis directions, within
    /// DoubleUtilities.Epsilon.
    /// </summary>
    public static class NumericalExtensions
    {
        public static bool IsEven(this int value)
        {
            return value % 2 == 0;
        }

        public static bool IsOdd(this int value)
        {
            return value % 2 != 0;
        }

        /// <summary>
        /// The angle is PI/2 or 3*PI/2 (a vertical pitch), after bringing it into [0, 2*PI).
        /// </summary>
        public static bool Is90Or270Angle(this double angle)
        {
            var a = Normalize(angle);
            return DoubleUtilities.IsDoublesEqual(a, Math.PI / 2) || DoubleUtilities.IsDoublesEqual(a, 3 * Math.PI / 2);
        }

        /// <summary>
        /// The angle is 0 (or a full turn), after bringing it into [0, 2*PI).
        /// </summary>
        public static bool Is0Or360Angle(this double angle)
        {
            var a = Normalize(angle);
            return DoubleUtilities.IsZero(a) || DoubleUtilities.IsDoublesEqual(a, 2 * Math.PI);
        }

        private static double Normalize(double angle)
        {
            var fullTurn = 2 * Math.PI;
            var a = angle % fullTurn;
            return a < 0 ? a + fullTurn : a;
        }
    }
}
