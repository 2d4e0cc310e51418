using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Geometry;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// Orders vertical segments along a direction (e.g. the frame's start-to-end direction) by
    /// where their lines stand; a segment without a profile line is placed by its first beam.
    /// </summary>
    public class VerticalFrameSegmentByDirectionComparer : IComparer<VerticalFrameSegment>
    {
        private readonly XYZ _direction;
        private readonly Document _doc;

        public VerticalFrameSegmentByDirectionComparer(XYZ direction, Document doc)
        {
            _direction = direction.Normalize();
            _doc = doc;
        }

        public int Compare(VerticalFrameSegment x, VerticalFrameSegment y)
        {
            return GetPosition(x).CompareTo(GetPosition(y));
        }

        private double GetPosition(VerticalFrameSegment segment)
        {
            XYZ point = segment?.ProfileCurve?.GetCurve() != null ? segment.ProfileCurve.GetStartPoint() : null;
            if (point == null && segment?.ProfileCurve != null && _doc != null)
            {
                point = segment.ProfileCurve.GetAllBeams(_doc).Select(b => b.GetLocationCurveCurve())
                    .FirstOrDefault(c => c != null)?.GetEndPoint(0);
            }
            return point == null ? double.MinValue : point.DotProduct(_direction);
        }
    }
}
