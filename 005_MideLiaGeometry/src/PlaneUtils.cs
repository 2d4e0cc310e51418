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
    }
}
