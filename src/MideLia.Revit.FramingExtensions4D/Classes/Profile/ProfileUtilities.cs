/*
 * Finds the profile curve endpoint nearest to a point, by default after dropping the point to the
 * profile's lowest Z.
 */
using Autodesk.Revit.DB;
using MideLia.Geometry;

namespace MideLia.Revit.FramingExtensions4D.Classes.Profile
{

    public class ProfileUtilities
    {
        /// <summary>
        /// Each curve's start and end are compared in turn and the closest is kept, e.g. point
        /// (0,0,5) with lowest Z 0 and endpoints (1,0,0) and (3,0,0) gives (1,0,0).
        /// </summary>
        public static XYZ GetClosestPoint(CurveArray profile, XYZ point, bool recalulateZByProfile = true)
        {
            if (recalulateZByProfile)
            {
                double lowestZ = MideLia.Geometry.CurveArrayUtils.FindSmallestZ(profile);
                point = MideLia.Geometry.PointUtils.GetXYZWithZ(point, lowestZ);
            }
            double dist = double.MaxValue;
            // An empty profile, or one where every curve throws, returns the input point, already
            // moved to the lowest Z when recalculation is on.
            XYZ retVal = point;
            double nDist = (double)0;
            foreach (Curve line in profile)
            {
                // A curve whose endpoints cannot be read is skipped and the search goes on.
                try
                {
                    nDist = CurveUtils.GetEndPoint(line, 0).DistanceTo(point);
                    if (nDist < dist)
                    {
                        dist = nDist;
                        retVal = CurveUtils.GetEndPoint(line, 0);
                    }
                    nDist = CurveUtils.GetEndPoint(line, 1).DistanceTo(point);
                    if (nDist < dist)
                    {
                        dist = nDist;
                        retVal = CurveUtils.GetEndPoint(line, 1);
                    }

                }
                catch { }
            }
            return retVal;
        }

    }
}
