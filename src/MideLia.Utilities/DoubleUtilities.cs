using System;

namespace MideLia.Utilities
{
    /// <summary>
    /// Comparisons of doubles within a small tolerance, and trigonometry that returns exact 0, 1
    /// and -1 where the exact result is one of them. Usable as static calls or as extension
    /// methods, e.g. DoubleUtilities.IsZero(d) or d.IsZero().
    /// </summary>
    public static class DoubleUtilities
    {
        /// <summary>
        /// Two values closer than this are equal (host units are feet and radians).
        /// </summary>
        public const double Epsilon = 1e-6;

        public static bool IsDoublesEqual(this double a, double b)
        {
            return Math.Abs(a - b) < Epsilon;
        }

        /// <summary>
        /// a and b differ by less than the tolerance given.
        /// </summary>
        public static bool IsDoublesEqual(this double a, double b, double tolerance)
        {
            return Math.Abs(a - b) < tolerance;
        }

        public static bool IsZero(this double a)
        {
            return Math.Abs(a) < Epsilon;
        }

        /// <summary>
        /// a is greater than zero by more than the tolerance.
        /// </summary>
        public static bool IsMoreThenZero(this double a)
        {
            return a >= Epsilon;
        }

        /// <summary>
        /// a is greater than b, or equal within the tolerance.
        /// </summary>
        public static bool IsMoreOrEqual(this double a, double b)
        {
            return a > b || IsDoublesEqual(a, b);
        }

        /// <summary>
        /// a is less than b, or equal within the tolerance.
        /// </summary>
        public static bool IsLessOrEqual(this double a, double b)
        {
            return a < b || IsDoublesEqual(a, b);
        }

        /// <summary>
        /// Cosine of angle (radians), with results within the tolerance of 0, 1 or -1 made exact,
        /// so e.g. SafeCos(PI / 2) is 0 rather than 6E-17.
        /// </summary>
        public static double SafeCos(this double angle)
        {
            return Snap(Math.Cos(angle));
        }

        /// <summary>
        /// Tangent of angle (radians), with results within the tolerance of 0, 1 or -1 made exact.
        /// </summary>
        public static double SafeTan(this double angle)
        {
            return Snap(Math.Tan(angle));
        }

        private static double Snap(double value)
        {
            if (IsZero(value))
            {
                return 0;
            }
            if (IsDoublesEqual(value, 1))
            {
                return 1;
            }
            if (IsDoublesEqual(value, -1))
            {
                return -1;
            }
            return value;
        }
    }
}
