using System;
using Autodesk.Revit.DB;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters
{
    /// <summary>
    /// Places and updates the beams of an opening's header (or top support header) segment from
    /// the header's custom connection, one beam per item the join analyzer returns, stacked upwards
    /// from the header line.
    /// </summary>
    public class CustomHeaderFramer : HeaderUpdaterBase
    {
        public CustomHeaderFramer(WallFramingManager frameManager, StudType headerStudType)
            : base(frameManager, headerStudType)
        {
        }

        /// <summary>
        /// The custom connection the header is framed with.
        /// </summary>
        public CustomConnectionBase GetCustomHeader(SharedSegmentAndHeaderSimple header)
        {
            return header?.HeaderSettings?.CustomConnection;
        }

        /// <summary>
        /// Does nothing unless the header has a top segment with a curve; a non-straight header
        /// curve deletes the header instead of framing it.
        /// </summary>
        public void CreateUpdateOpeningHeader(FrameOpening fOpening, SharedSegmentAndHeaderSimple header, OpeningOffsets offsetInfo)
        {
            var doc = _frameManager.FrameHost.Document;
            var segment = header?.Header?.TopSegment;
            if (fOpening == null || segment?.ProfileCurve == null)
            {
                return;
            }

            var line = segment.ProfileCurve.GetCurve() as Line;
            var customHeader = GetCustomHeader(header);
            if (line == null || customHeader == null)
            {
                FrameDeleter.Delete(header.Header, doc);
                return;
            }

            UtilsWallPlus.RemoveAddSegmentFramingBeams(segment, customHeader.Definition.GetTotalBeamCount(), doc);

            var fv = _frameManager.Frame.CommonWallFrameInfo.FrameV;
            // The header's own up direction: square to the header line in the frame plane, on the
            // side of the frame's bottom to top.
            XYZ bottomToTop = line.Direction.CrossProduct(fv.Normal);
            if (!VectorUtils.IsVectorPointingToSide(bottomToTop, fv.BottomToTop, 0))
            {
                bottomToTop = bottomToTop.Negate();
            }

            var leftConnectionData = HeaderStartEndDataSetter.GetSideOffsetForHeaderLeft(fOpening, doc, _frameManager.Frame, _headerStudType);
            var rightConnectionData = HeaderStartEndDataSetter.GetSideOffsetForHeaderRight(fOpening, doc, _frameManager.Frame, _headerStudType);

            // Offsets are given along the frame axes and converted onto the header line's axes.
            XYZ offsetTop = fv.BottomToTop *
                            PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(offsetInfo?.TopOffset ?? 0, fv.BottomToTop, bottomToTop);
            XYZ leftSideOffset = line.Direction.Negate() *
                                 PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(leftConnectionData.FinalOffset, fv.LeftToRight, line.Direction);
            XYZ rightSideOffset = line.Direction *
                                  PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(rightConnectionData.FinalOffset, fv.LeftToRight, line.Direction);

            XYZ startLengthened = segment.ProfileCurve.GetStartPoint().Add(leftSideOffset).Add(offsetTop);
            XYZ endLengthened = segment.ProfileCurve.GetEndPoint().Add(rightSideOffset).Add(offsetTop);

            Func<double, double> middlePointDistanceModifier = distanceInXAxis =>
            {
                if (fOpening.IsHeaderShaftLikeAndMoveVertically())
                {
                    distanceInXAxis = fOpening.OpeningHeader.GetRecalculatedIfNeeded(distanceInXAxis, true);
                }

                return distanceInXAxis;
            };

            CreateUpdateCustomHeader(customHeader, startLengthened, bottomToTop, endLengthened, segment, bottomToTop,
                leftConnectionData, rightConnectionData, fOpening.OpeningInfo.OpeningUID, false, middlePointDistanceModifier);
        }

        /// <summary>
        /// Builds one beam per analyzed item between the two lengthened end points, pushed along
        /// pushVector by the item's place in the connection; totalCounter picks the beam slot in
        /// the segment. Items turned 90 degrees lie flat (HeaderX1); when top cripple data is given
        /// they only span the cripples' line, which they carry.
        /// </summary>
        public void CreateUpdateCustomHeader(CustomConnectionBase customHeader, XYZ startLengthened, XYZ pushVector, XYZ endLengthened,
            FrameOpeningSegment segment, XYZ frameBottomToTopVector, HorOpeningElementConnectionData leftConnectionData,
            HorOpeningElementConnectionData rightConnectionData, string openingUid, bool isJoinedHeader,
            Func<double, double> middlePointDistanceModifier, Func<Tuple<CripplePlacementData, Line>> getTopCrippleData = null)
        {
            int totalCounter = 0;
            var fv = _frameManager.Frame.CommonWallFrameInfo.FrameV;
            var customJoinAnalyzer = new CustomJoinAnalyzer(customHeader, _frameManager, middlePointDistanceModifier);
            var items = customJoinAnalyzer.AnalyzeEnd(startLengthened, pushVector, fv.Normal);
            Line cripplesLine = null;

            foreach (var item in items)
            {
                XYZ start = startLengthened.Add(item.TranslationFromZeroXAxis).Add(item.TranslationFromXAxisToYAxis);
                XYZ end = endLengthened.Add(item.TranslationFromZeroXAxis).Add(item.TranslationFromXAxisToYAxis);
                Line insertCurve = LineUtils.NewLineBound(start, end);
                FamilyInstance beam;

                if (item.Item.JoinItemDefinition.Rotate90)
                {
                    if (getTopCrippleData != null && cripplesLine == null)
                    {
                        cripplesLine = getTopCrippleData()?.Item2;
                    }

                    if (cripplesLine != null)
                    {
                        insertCurve = ClipToExtentOf(insertCurve, cripplesLine);
                    }

                    XYZ facing = item.TranslationFromXAxisToYAxis.IsZeroLength()
                        ? fv.Normal
                        : item.TranslationFromXAxisToYAxis.Normalize();
                    beam = AddRotatedHeaderBeam(segment, leftConnectionData, rightConnectionData, totalCounter, openingUid,
                        item.Item.JoinItemDefinition.Rotate180, isJoinedHeader, insertCurve, item.Symbol.Symbol, facing,
                        IsTopSupportHeader(), facing, true, item.Item.JoinItemDefinition.ExtendEnds);
                }
                else
                {
                    beam = AddNonRotatedHeaderBeam(openingUid, frameBottomToTopVector, segment, totalCounter, insertCurve,
                        item.Symbol.Symbol, IsTopSupportHeader(), leftConnectionData, rightConnectionData,
                        item.Item.JoinItemDefinition.Rotate180, "", isJoinedHeader, item.Item.JoinItemDefinition.ExtendEnds);
                }

                if (beam != null)
                {
                    CustomJoinUpdaterUtils.SetRowParameter(beam, item);
                    BeamCreator.SetRotatedParametersSpecialCase180(beam, item);
                }

                totalCounter++;
            }

            CustomJoinUpdaterUtils.SetBuildInPlaceParameter(segment, _frameManager.FrameHost.Document, customHeader);
        }

        /// <summary>
        /// The part of the line that lies over the other line (both ends of the other line are
        /// projected onto it); the line itself when they do not overlap.
        /// </summary>
        private static Line ClipToExtentOf(Line line, Line other)
        {
            XYZ origin = line.GetEndPoint(0);
            XYZ direction = line.Direction;
            double length = line.Length;
            double a = (other.GetEndPoint(0) - origin).DotProduct(direction);
            double b = (other.GetEndPoint(1) - origin).DotProduct(direction);
            double from = Math.Max(0, Math.Min(a, b));
            double to = Math.Min(length, Math.Max(a, b));
            if (to - from < 1e-6)
            {
                return line;
            }

            return LineUtils.NewLineBound(origin + direction * from, origin + direction * to);
        }
    }
}
