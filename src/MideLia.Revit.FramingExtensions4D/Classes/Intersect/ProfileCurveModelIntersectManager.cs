using System.Collections.Generic;
using MideLia.Geometry.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Intersect
{
    /// <summary>
    /// Where a line meets the curves of a host's profile model (all its curves, laid on the frame
    /// plane).
    /// </summary>
    public class ProfileCurveModelIntersectManager
    {
        private readonly List<Curve> _curves = new List<Curve>();

        public ProfileCurveModelIntersectManager(ProfileCurveModel profileCurveModel, FrameDatumPlane datumPlane)
        {
            if (profileCurveModel == null)
            {
                return;
            }
            foreach (Curve curve in profileCurveModel.GetAllCurvesInContiniousManerLikeInCurveArray())
            {
                _curves.Add(datumPlane == null ? curve : datumPlane.PushCurveOnPlane(curve));
            }
        }

        /// <summary>
        /// The points where the line crosses or touches the profile's curves, each point once.
        /// </summary>
        public List<XYZ> Intersect(Line line)
        {
            var points = new List<XYZ>();
            foreach (Curve curve in _curves)
            {
                IntersectionResultArray results;
                if (curve.Intersect(line, out results) != SetComparisonResult.Overlap || results == null)
                {
                    continue;
                }
                foreach (IntersectionResult result in results)
                {
                    if (result?.XYZPoint != null && !points.Exists(x => x.IsAlmostEqualTo(result.XYZPoint)))
                    {
                        points.Add(result.XYZPoint);
                    }
                }
            }
            return points;
        }
    }
}
