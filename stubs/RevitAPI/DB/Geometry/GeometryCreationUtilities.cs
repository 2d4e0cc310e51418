// Stands in for the host's API (Autodesk.Revit.DB.GeometryCreationUtilities): solids swept from planar profiles.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static class GeometryCreationUtilities
    {
        /// <summary>Extrudes the loops (outer first, then holes) along the direction; curved edges are tessellated.</summary>
        public static Solid CreateExtrusionGeometry(IList<CurveLoop> profileLoops, XYZ extrusionDir, double extrusionDist)
        {
            if (profileLoops == null || profileLoops.Count == 0 || extrusionDist <= 0)
            {
                throw new Exceptions.ArgumentException("The profile is empty or the distance is not positive.");
            }
            var loops = profileLoops.Select(loop => (IList<XYZ>)loop.SelectMany(c => c.Tessellate().Take(c.Tessellate().Count - 1)).ToList()).ToList();
            return new Solid(loops, extrusionDir.Normalize().Multiply(extrusionDist));
        }
    }
}
