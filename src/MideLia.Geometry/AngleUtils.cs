using System;
using Autodesk.Revit.DB;

namespace MideLia.Geometry
{
    /// <summary>Angles between vectors.</summary>
    public static class AngleUtils
    {
        /// <summary>The angle between the vectors, from 0 to π.</summary>
        public static double GetRealAngle(this XYZ first, XYZ second)
        {
            var a = VectorUtils.SafeNormalize(first);
            var b = VectorUtils.SafeNormalize(second);
            if (a.IsZeroLength() || b.IsZeroLength())
                return 0;
            var cos = Math.Max(-1.0, Math.Min(1.0, a.DotProduct(b)));
            return Math.Acos(cos);
        }

        /// <summary>
        /// The smaller angle between the lines along the vectors, from 0 to π/2: the angle or its
        /// supplement, whichever is smaller.
        /// </summary>
        public static double GetMinAngle(this XYZ first, XYZ second)
        {
            var angle = GetRealAngle(first, second);
            return Math.Min(angle, Math.PI - angle);
        }
    }
}
