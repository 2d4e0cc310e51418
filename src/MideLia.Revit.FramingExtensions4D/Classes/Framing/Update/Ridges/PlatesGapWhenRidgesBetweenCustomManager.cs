using System;
using Autodesk.Revit.DB;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges
{
    /// <summary>
    /// Leaves a gap in the plates where studs stand at a ridge between two plate segments: the
    /// segment on the left of the ridge ends at the left face of the ridge studs, the one on the
    /// right starts at their right face.
    /// </summary>
    public class PlatesGapWhenRidgesBetweenCustomManager
    {
        private readonly WallFramingManager _frameManager;

        public PlatesGapWhenRidgesBetweenCustomManager(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
        }

        /// <summary>
        /// Sets the end planes of the two segments at the ridge to the faces of the studs placed
        /// on it (measured across the frame over all its beams). With no stud on the ridge the
        /// plates are left as they are.
        /// </summary>
        public void CreateUpdateRidgeGap(RidgeGapInfo info)
        {
            var ridgeLine = info?.Ridge?.ProfileCurve?.GetLine();
            if (ridgeLine == null)
            {
                return;
            }

            Document doc = _frameManager.FrameHost.Document;
            XYZ leftToRight = _frameManager.FramesVectors.LeftToRight;
            XYZ origin = ridgeLine.GetEndPoint(0);

            double min = double.MaxValue;
            double max = double.MinValue;
            foreach (FamilyInstance beam in info.Ridge.ProfileCurve.GetAllBeams(doc))
            {
                var curve = beam?.GetLocationCurveCurve();
                if (curve == null)
                {
                    continue;
                }
                double centre = (curve.GetEndPoint(0) - origin).DotProduct(leftToRight);
                double halfWidth = beam.GetB() / 2;
                min = Math.Min(min, centre - halfWidth);
                max = Math.Max(max, centre + halfWidth);
            }
            if (min > max)
            {
                return;
            }

            SetEnd(info.SegmentOnLeft, origin, leftToRight, min, max);
            SetEnd(info.SegmentOnRight, origin, leftToRight, min, max);
        }

        /// <summary>
        /// A segment lying left of the ridge gets its right end at the studs' left face, one lying
        /// right of it its left end at their right face.
        /// </summary>
        private static void SetEnd(ProfileSegment segment, XYZ origin, XYZ leftToRight, double min, double max)
        {
            var line = segment?.ProfileCurve?.GetLine();
            if (line == null)
            {
                return;
            }
            XYZ middle = (line.GetEndPoint(0) + line.GetEndPoint(1)) / 2;
            if ((middle - origin).DotProduct(leftToRight) < 0)
            {
                segment.RightLengthen = EndLengthen.CreateOrSetToPoint(segment.RightLengthen, origin, leftToRight, min);
            }
            else
            {
                segment.LeftLengthen = EndLengthen.CreateOrSetToPoint(segment.LeftLengthen, origin, leftToRight.Negate(), -max);
            }
        }
    }
}
