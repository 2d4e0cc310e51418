using System;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using MideLia.Revit.FramingExtensions4D.Classes.Intersect;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.TopSupportHeader
{
    /// <summary>
    /// Finds where the top support header of an opening lies: the header's line raised (when it
    /// works uphill) until the support header's stack of members meets the underside of the top
    /// plates, at the lowest point of the line where that happens.
    /// </summary>
    public class TopSupportHeaderManager
    {
        private readonly WallFramingManager _frameManager;
        private readonly bool _worksUphill;
        private readonly Line _baseLine;

        public TopSupportHeaderManager(WallFramingManager frameManager, bool worksUphill, Line baseLine)
        {
            _frameManager = frameManager;
            _worksUphill = worksUphill;
            _baseLine = baseLine;
        }

        /// <summary>
        /// Sets the support header's segment curve to the calculated line; without a base line the
        /// header is left as it is. A header that does not exist yet is made on that line.
        /// </summary>
        public void CalaculateHeaderPosition(SharedSegmentAndHeaderSimple header)
        {
            if (_baseLine == null || header == null)
            {
                return;
            }

            Line line = _worksUphill ? GetRaisedLine(header) : _baseLine;
            if (header.Header?.TopSegment?.ProfileCurve == null)
            {
                header.Header = new OpeningHeader(line, null);
            }
            else
            {
                header.Header.TopSegment.ProfileCurve.SetCurve(line);
            }
        }

        private Line GetRaisedLine(SharedSegmentAndHeaderSimple header)
        {
            var doc = _frameManager.FrameHost.Document;
            XYZ up = _frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop;
            var intersector = new ProfileIntersectionProvider(_frameManager.FrameHostProfile.Profile, _frameManager.DatumPlane);

            // The room above the line is measured at both ends and the middle; the smallest one
            // limits the raise.
            double room = double.MaxValue;
            foreach (XYZ point in new[] { _baseLine.GetEndPoint(0), PointUtils.GetMiddlePoint(_baseLine.GetEndPoint(0), _baseLine.GetEndPoint(1)), _baseLine.GetEndPoint(1) })
            {
                intersector.ProvideIntersection(doc, point, up, out XYZ start, out XYZ end);
                if (end != null)
                {
                    room = Math.Min(room, (end - point).DotProduct(up));
                }
            }

            if (room == double.MaxValue)
            {
                return _baseLine;
            }

            double raise = room - PlateFrameExtensionUtils.GetTop_Plate_h(_frameManager.Frame) - GetStackHeight(header, up);
            if (raise <= 0)
            {
                return _baseLine;
            }

            return (Line)_baseLine.CreateTransformed(Transform.CreateTranslation(up * raise));
        }

        /// <summary>
        /// Height of the support header's members stacked along the up direction (each member's
        /// depth, or its width when it lies flat).
        /// </summary>
        private double GetStackHeight(SharedSegmentAndHeaderSimple header, XYZ up)
        {
            var connection = header.HeaderSettings?.CustomConnection;
            if (connection == null)
            {
                return 0;
            }

            var items = new CustomJoinAnalyzer(connection, _frameManager, distance => distance)
                .AnalyzeEnd(XYZ.Zero, up, _frameManager.Frame.CommonWallFrameInfo.FrameV.Normal);
            if (!items.Any())
            {
                return 0;
            }

            return items.Max(x => x.TranslationFromZeroXAxis.DotProduct(up) +
                                  (x.Item.JoinItemDefinition.Rotate90 ? x.Symbol.B : x.Symbol.H));
        }
    }
}
