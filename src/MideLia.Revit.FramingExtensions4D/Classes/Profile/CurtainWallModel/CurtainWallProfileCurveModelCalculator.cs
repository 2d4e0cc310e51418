using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Profile.CurtainWallModel
{
    /// <summary>
    /// The verticals of a curtain wall: the vertical lines of its curtain grid, pushed on the frame
    /// plane. A wall that is not a curtain wall has none.
    /// </summary>
    public class CurtainWallProfileCurveModelCalculator
    {
        private const double Tolerance = 1e-6;

        private readonly FramingHost _frameHost;

        public CurtainWallProfileCurveModelCalculator(FramingHost frameHost, FrameDatumPlane datumPlane, TotalFrame frame)
        {
            _frameHost = frameHost;
            VerticalLines = new List<Curve>();
            var wall = frameHost.ParentHost as Wall;
            if (wall == null || !wall.IsCurtainWall() || wall.CurtainGrid == null)
            {
                return;
            }

            foreach (ElementId id in wall.CurtainGrid.GetVGridLineIds())
            {
                if (frameHost.Document.GetElement(id) is CurtainGridLine gridLine)
                {
                    VerticalLines.Add(datumPlane.PushCurveOnPlane(gridLine.FullCurve));
                }
            }

            BoundingBoxXYZ box = wall.get_BoundingBox(null);
            double wallHeight = box.Max.Z - box.Min.Z;
            IsAtLeastOneVerticalNotStud = VerticalLines.Any(x => x.Length < wallHeight - Tolerance);
        }

        /// <summary>
        /// The vertical curtain grid lines on the frame plane.
        /// </summary>
        public List<Curve> VerticalLines { get; }

        /// <summary>
        /// True when a vertical line does not run the wall's full height, so it is no stud and
        /// noggings must carry it.
        /// </summary>
        public bool IsAtLeastOneVerticalNotStud { get; }

        /// <summary>
        /// A curtain wall without vertical grid lines gets no side segments.
        /// </summary>
        public void SetWallSideToZeroIfNoCurtainLines(List<EndFrameSegment> sideSegments)
        {
            if (sideSegments != null && _frameHost.ParentHost?.IsCurtainWall() == true && VerticalLines.Count == 0)
            {
                sideSegments.Clear();
            }
        }
    }
}
