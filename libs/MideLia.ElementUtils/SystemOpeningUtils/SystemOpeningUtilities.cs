using System.Linq;
using Autodesk.Revit.DB;

namespace MideLia.ElementUtils.SystemOpeningUtils
{
    /// <summary>
    /// Helpers for the host's own openings (cuts in walls, floors and roofs, shafts).
    /// </summary>
    public static class SystemOpeningUtilities
    {
        /// <summary>
        /// True for a shaft, and for an opening whose sketched profile lies level (drawn in plan),
        /// which cuts its host straight down rather than square to the host's face.
        /// </summary>
        public static bool IsShaftLikeOpening(Opening opening)
        {
            if (opening.Category != null && opening.Category.Id.IntegerValue == (int)BuiltInCategory.OST_ShaftOpening)
            {
                return true;
            }
            if (opening.IsRectBoundary || opening.BoundaryCurves == null || opening.BoundaryCurves.IsEmpty)
            {
                return false;
            }
            var heights = opening.BoundaryCurves.Cast<Curve>()
                .SelectMany(x => new[] { x.GetEndPoint(0).Z, x.GetEndPoint(1).Z }).ToList();
            return heights.Max() - heights.Min() < 1e-9;
        }
    }
}
