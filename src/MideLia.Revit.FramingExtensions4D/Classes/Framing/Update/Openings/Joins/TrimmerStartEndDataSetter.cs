using System.Collections.Generic;
using System.Linq;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using MideLia.Revit.FramingExtensions4D.Classes.Intersect;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Frame.FrameElements.Opening;
using Autodesk.Revit.DB;

using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins
{
    /// <summary>
    /// Where the trimmers beside an opening start and end, by their trimmer type (on the bottom
    /// plate or the sill, under the header, the top support header or the top plate), and how
    /// their ends are fitted to the header and sill members they stop at: a trimmer whose top ends
    /// at a header member gets that member as its end element, one whose bottom ends on a sill
    /// member gets that member as its start element, each with the member's width as flange.
    /// </summary>
    public static class TrimmerStartEndDataSetter
    {
        private const double Tolerance = 0.003;

        /// <summary>
        /// Fits every trimmer of the manager (all its layers) to the header and sill members of the
        /// segment above and below it. <paramref name="normal"/> is the frame's normal: the ends
        /// are compared in the frame plane.
        /// </summary>
        public static void SetForTrimmerManager(SingleTrimmerStudManager trimmerManager, SharedSegmentAndHeader header,
            SharedSegmentAndSill sill, Document doc, XYZ normal)
        {
            if (trimmerManager == null || doc == null)
            {
                return;
            }

            List<FamilyInstance> headers = GetBeams(() => header?.Header?.GetAllBeams(doc, false));
            List<FamilyInstance> sills = GetBeams(() => sill?.Sill?.GetAllBeams(doc, false));
            if (!headers.Any() && !sills.Any())
            {
                return;
            }

            foreach (FamilyInstance trimmer in trimmerManager.GetAllBeams(doc).Where(x => x != null))
            {
                Curve curve = trimmer.GetLocationCurveCurve();
                if (curve == null)
                {
                    continue;
                }
                XYZ start = curve.GetEndPoint(0);
                XYZ end = curve.GetEndPoint(1);

                FamilyInstance top = FindMemberAtEnd(headers, end, normal);
                if (top != null)
                {
                    trimmer.SetEndData(top, connectEnds: true);
                    StartEndDataSetter.CopyParameters(trimmer, top, false);
                }

                FamilyInstance bottom = FindMemberAtEnd(sills, start, normal);
                if (bottom != null)
                {
                    trimmer.SetStartData(bottom, connectEnds: true);
                    StartEndDataSetter.CopyParameters(trimmer, bottom, true);
                }
            }
        }

        private static List<FamilyInstance> GetBeams(System.Func<List<FamilyInstance>> get)
        {
            try
            {
                return (get() ?? new List<FamilyInstance>()).Where(x => x != null).ToList();
            }
            catch
            {
                return new List<FamilyInstance>();
            }
        }

        /// <summary>
        /// The horizontal member the trimmer's end point touches: the point lies over the member's
        /// span, and its distance to the member's line in the frame plane (across the member) is
        /// at most half the member's width. Of several, the nearest one.
        /// </summary>
        private static FamilyInstance FindMemberAtEnd(IEnumerable<FamilyInstance> members, XYZ point, XYZ normal)
        {
            FamilyInstance best = null;
            double bestDistance = double.MaxValue;
            foreach (FamilyInstance member in members)
            {
                Line line = member.GetLocationCurveCurve() as Line;
                if (line == null)
                {
                    continue;
                }
                XYZ direction = line.Direction;
                XYZ toPoint = point - line.GetEndPoint(0);
                double along = toPoint.DotProduct(direction);
                if (along < -Tolerance || along > line.Length + Tolerance)
                {
                    continue;
                }
                XYZ across = toPoint - direction * along;
                if (normal != null)
                {
                    across = across - normal * across.DotProduct(normal);
                }
                double distance = across.GetLength();
                if (distance <= member.GetB() / 2 + Tolerance && distance < bestDistance)
                {
                    bestDistance = distance;
                    best = member;
                }
            }
            return best;
        }
    
        /// <summary>
        /// The start and end of a trimmer on the segment's line before it is fitted to plates and
        /// members: it starts at the level of the sill (trimmers standing on the sill), of the
        /// header (header to top plate) or at the segment's bottom, and ends at the level of the
        /// header, the sill, the top support header or at the segment's top.
        /// </summary>
        public static void GetInitialPointsForTrimmer(TrimmerType trimmerType, VerticalFrameSegment segment,
            OpeningTrimmerCalculationData calcData, Document doc, out XYZ pt1, out XYZ pt2, int itemIndex = 0)
        {
            XYZ up = calcData.Fv.BottomToTop;
            Line line = segment.ProfileCurve.GetLine();
            XYZ bottom = line.GetEndPoint(0);
            XYZ top = line.GetEndPoint(1);
            if ((top - bottom).DotProduct(up) < 0)
            {
                XYZ swap = bottom;
                bottom = top;
                top = swap;
            }

            Line sillLine = GetLine(calcData.Sill?.Sill?.BottomSegment?.ProfileCurve);
            Line headerLine = GetLine(calcData.Header?.Header?.TopSegment?.ProfileCurve);
            Line supportLine = GetLine(calcData.Header?.TopSupportHeader?.TopSegment?.ProfileCurve) ?? headerLine;

            pt1 = bottom;
            if (StartsOnSill(trimmerType))
            {
                pt1 = AtLevelOf(bottom, sillLine, up);
            }
            else if (trimmerType == TrimmerType.HeaderToTopFrame)
            {
                pt1 = AtLevelOf(bottom, headerLine, up);
            }

            pt2 = top;
            if (EndsUnderHeader(trimmerType))
            {
                pt2 = AtLevelOf(bottom, headerLine, up);
            }
            else if (trimmerType == TrimmerType.BottomFrameToSill)
            {
                pt2 = AtLevelOf(bottom, sillLine, up);
            }
            else if (trimmerType == TrimmerType.BottomFrameToTopSupportHeader)
            {
                pt2 = AtLevelOf(bottom, supportLine, up);
            }
        }

        /// <summary>
        /// Runs the ends of trimmers standing on the bottom plate (reaching the top plate) down
        /// (up) to the host's profile less the plates there, as the kings stand. An end at a sloped header or sill reaches the sloped face
        /// over the trimmer's width: the end moves by half the rise over the width and the rise is
        /// given as the flange to add at that end (<paramref name="pToAdd2"/> at the bottom,
        /// <paramref name="pToAdd3"/> at the top).
        /// </summary>
        public static void GetStartEndPointsForTrimmer(SharedSegmentAndHeader openingHeader, SharedSegmentAndSill openingSill,
            TrimmerType trimmerType, Document doc, VerticalFrameSegment segment, TotalFrame frame, XYZ zUp,
            IProfileIntersectionProvider intersectManager, ref XYZ p1, ref XYZ p2, out bool isSlopedHeaderAdded,
            out bool isSlopedSillAdded, out double pToAdd2, out double pToAdd3, string openingUid, int itemIndex,
            OpeningTrimmerCalculationData calcData)
        {
            XYZ start;
            XYZ end;
            if (StartsAtBottomPlate(trimmerType) && intersectManager != null)
            {
                intersectManager.ProvideIntersection(doc, p1, zUp, out start, out end);
                if (start != null)
                {
                    p1 = start + zUp * frame.GetBottom_Plate_h();
                }
            }
            if (EndsAtTopPlate(trimmerType) && intersectManager != null)
            {
                intersectManager.ProvideIntersection(doc, p2, zUp, out start, out end);
                if (end != null)
                {
                    p2 = end - zUp * PlateFrameExtensionUtils.GetTop_Plate_h(frame);
                }
            }

            double width = segment.ProfileCurve.GetB();
            Line headerLine = trimmerType == TrimmerType.BottomFrameToTopSupportHeader
                ? GetLine(openingHeader?.TopSupportHeader?.TopSegment?.ProfileCurve) ?? GetLine(openingHeader?.Header?.TopSegment?.ProfileCurve)
                : GetLine(openingHeader?.Header?.TopSegment?.ProfileCurve);
            Line sillLine = GetLine(openingSill?.Sill?.BottomSegment?.ProfileCurve);

            pToAdd3 = 0;
            isSlopedHeaderAdded = false;
            if (EndsUnderHeader(trimmerType) || trimmerType == TrimmerType.BottomFrameToTopSupportHeader)
            {
                pToAdd3 = GetRiseOverWidth(headerLine, zUp, width);
                isSlopedHeaderAdded = pToAdd3 > Tolerance;
                p2 = p2 + zUp * (pToAdd3 / 2);
            }

            pToAdd2 = 0;
            isSlopedSillAdded = false;
            if (StartsOnSill(trimmerType))
            {
                pToAdd2 = GetRiseOverWidth(sillLine, zUp, width);
                isSlopedSillAdded = pToAdd2 > Tolerance;
                p1 = p1 - zUp * (pToAdd2 / 2);
            }
        }

        /// <summary>
        /// Stops a trimmer at the members it meets: one running from the bottom plate stops on a
        /// member of another opening below it, one running to the top plate under a member of
        /// another opening above it; with a framed sloped header (sill) already there, one ending
        /// at the header (starting on the sill) stops at the first of its members.
        /// </summary>
        public static void GetStartEndPointForTrimmerIntersectsToOtherElements(TrimmerType trimmerType,
            VerticalFrameSegment segment, string openingUid, XYZ zUp, int itemIndex, bool headerFrameAlreadyExists,
            bool sillFrameAlreadyExists, bool headerIsSloped, bool sillIsSloped, ref XYZ p1, ref XYZ p2,
            XYZ initialPosition, SharedSegmentAndHeader openingHeader, Document doc, TotalFrame frame,
            bool connectToTopPlateIfTrimmerToSupportHeaderJoinsWithEndPoints)
        {
            var intersector = OpeningUpdater.OverlayManagerSingelton?.Intersector;
            if (intersector == null)
            {
                return;
            }
            XYZ normal = frame.CommonWallFrameInfo.FrameV.Normal;

            if (StartsAtBottomPlate(trimmerType) || (StartsOnSill(trimmerType) && sillFrameAlreadyExists && sillIsSloped))
            {
                bool otherOpeningsOnly = StartsAtBottomPlate(trimmerType);
                var hit = intersector.IntersectWithElementOrOpeningEdgeHeader(p2, zUp.Negate(), openingUid,
                    StudType.TrimmerStud, normal, otherOpeningsOnly);
                if (IsBetween(hit?.Point, p1, p2, zUp))
                {
                    p1 = p1 + zUp * (hit.Point - p1).DotProduct(zUp);
                }
            }

            if (EndsAtTopPlate(trimmerType) || (EndsUnderHeader(trimmerType) && headerFrameAlreadyExists && headerIsSloped))
            {
                bool otherOpeningsOnly = EndsAtTopPlate(trimmerType);
                var hit = intersector.IntersectWithElementOrOpeningEdgeHeader(p1, zUp, openingUid,
                    StudType.TrimmerStud, normal, otherOpeningsOnly);
                if (IsBetween(hit?.Point, p1, p2, zUp))
                {
                    p2 = p2 + zUp * (hit.Point - p2).DotProduct(zUp);
                }
            }
        }

        private static bool IsBetween(XYZ point, XYZ p1, XYZ p2, XYZ up)
        {
            if (point == null)
            {
                return false;
            }
            double h = point.DotProduct(up);
            return h > p1.DotProduct(up) + Tolerance && h < p2.DotProduct(up) - Tolerance;
        }

        private static Line GetLine(ProfileCurve profileCurve)
        {
            try
            {
                return profileCurve?.GetLine();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The point moved along the up direction to the height of the (horizontal or sloped)
        /// line at the point's place along the line; the point itself when there is no line.
        /// </summary>
        private static XYZ AtLevelOf(XYZ point, Line line, XYZ up)
        {
            if (line == null)
            {
                return point;
            }
            XYZ direction = line.Direction;
            XYZ flat = direction - up * direction.DotProduct(up);
            if (flat.GetLength() < Tolerance)
            {
                return point;
            }
            double t = (point - line.GetEndPoint(0)).DotProduct(flat) / direction.DotProduct(flat);
            XYZ onLine = line.GetEndPoint(0) + direction * t;
            return point + up * (onLine - point).DotProduct(up);
        }

        /// <summary>
        /// How much a sloped line rises over the width (0 for a level line).
        /// </summary>
        private static double GetRiseOverWidth(Line line, XYZ up, double width)
        {
            if (line == null)
            {
                return 0;
            }
            XYZ direction = line.Direction;
            double rise = System.Math.Abs(direction.DotProduct(up));
            double run = (direction - up * direction.DotProduct(up)).GetLength();
            if (run < Tolerance || rise < Tolerance)
            {
                return 0;
            }
            return width * rise / run;
        }

        private static bool StartsAtBottomPlate(TrimmerType type)
        {
            return type == TrimmerType.BottomFrameToHeader || type == TrimmerType.BottomFrameToSill
                   || type == TrimmerType.BottomFrameToTopFrame || type == TrimmerType.BottomFrameToTopSupportHeader;
        }

        private static bool StartsOnSill(TrimmerType type)
        {
            return type == TrimmerType.SillToHeader || type == TrimmerType.SillToTopFrame
                   || type == TrimmerType.SplittedSillToHeader || type == TrimmerType.SplittedSillToSplittedHeader
                   || type == TrimmerType.SillToSplittedHeader;
        }

        private static bool EndsUnderHeader(TrimmerType type)
        {
            return type == TrimmerType.BottomFrameToHeader || type == TrimmerType.SillToHeader
                   || type == TrimmerType.SplittedSillToHeader || type == TrimmerType.SplittedSillToSplittedHeader
                   || type == TrimmerType.SillToSplittedHeader;
        }

        private static bool EndsAtTopPlate(TrimmerType type)
        {
            return type == TrimmerType.BottomFrameToTopFrame || type == TrimmerType.SillToTopFrame
                   || type == TrimmerType.HeaderToTopFrame;
        }
    }
}
