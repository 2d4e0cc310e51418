using System;
using Autodesk.Revit.DB;

namespace MideLia.Geometry
{
    /// <summary>Making planes and measuring between them.</summary>
    public static class PlaneUtils
    {
        /// <summary>The plane through origin with the given normal.</summary>
        public static Plane NewPlane(this XYZ normal, XYZ origin)
        {
            return Plane.CreateByNormalAndOrigin(normal.Normalize(), origin);
        }

        /// <summary>
        /// The plane through origin spanned by two directions in it (its normal is their cross
        /// product).
        /// </summary>
        public static Plane NewPlane(XYZ firstDirection, XYZ secondDirection, XYZ origin)
        {
            return Plane.CreateByNormalAndOrigin(firstDirection.CrossProduct(secondDirection).Normalize(), origin);
        }

        /// <summary>
        /// The distance between two parallel planes: the second plane's origin measured along
        /// the first plane's normal (always positive). For planes that are not parallel the
        /// same measure is returned; they meet somewhere, so it only says how far the origin lies.
        /// </summary>
        public static double GetDistanceBetweenPlanes(Plane first, Plane second)
        {
            var normal = first.Normal.Normalize();
            return Math.Abs((second.Origin - first.Origin).DotProduct(normal));
        }
    
        /// <summary>
        /// How far the second plane's origin lies from the first plane along the first plane's
        /// normal: positive on the normal's side, negative behind.
        /// </summary>
        public static double GetDistanceBetweenPlanesWithSign(this Plane first, Plane second)
        {
            return (second.Origin - first.Origin).DotProduct(first.Normal.Normalize());
        }

        /// <summary>The endless line where two planes meet, or null when they are parallel.</summary>
        public static Line PlanePlaneIntersection(this Plane first, Plane second)
        {
            var n1 = first.Normal.Normalize();
            var n2 = second.Normal.Normalize();
            var direction = n1.CrossProduct(n2);
            var length = direction.GetLength();
            if (length < 1e-9)
                return null;
            // A point on both planes: the one nearest the origin, from the two plane equations.
            var d1 = n1.DotProduct(first.Origin);
            var d2 = n2.DotProduct(second.Origin);
            var point = (n2.CrossProduct(direction) * d1 + direction.CrossProduct(n1) * d2) / (length * length);
            return Line.CreateUnbound(point, direction / length);
        }

        /// <summary>The plane of the view: through its origin, facing its view direction.</summary>
        public static Plane GetViewPlane(this View view)
        {
            if (view == null || view.ViewDirection == null)
                return null;
            return Plane.CreateByNormalAndOrigin(view.ViewDirection.Normalize(), view.Origin ?? XYZ.Zero);
        }
    }
}
