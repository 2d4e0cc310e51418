using System;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Selection;
using MideLia.Revit.FramingExtensions4D.Frame;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Allign
{
    /// <summary>
    /// Lines the studs of a frame up with given studs (of the same or another frame): the first
    /// gaps of the frame (DGL1 from the left end, DGR1 from the right end, measured from the end
    /// members' centre lines) are set so that a stud falls on the given stud, then the frame is
    /// updated.
    /// </summary>
    public static class FrameAllignUtils
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// Distances of the stud point a from the frame's left end point lCur (max) and from its
        /// right end point rCur (min), along the frame. ifEqual tells whether the stud stands in
        /// the middle (both distances equal). Distances are kept within the frame width.
        /// </summary>
        public static void GetDLRs(WallAndFrames wallAndFrames, double lOffset, double rOffset, double frameWidth,
            XYZ a, XYZ lCur, XYZ rCur, double ldis, double rdis, out bool ifEqual, out double max, out double min)
        {
            ifEqual = false;
            max = 0;
            min = 0;
            if (a == null || lCur == null || rCur == null)
            {
                return;
            }
            XYZ along = rCur - lCur;
            double length = along.GetLength();
            if (length < Tolerance)
            {
                return;
            }
            along = along / length;
            double fromLeft = (a - lCur).DotProduct(along);
            double fromRight = (rCur - a).DotProduct(along);
            double limit = frameWidth > Tolerance ? frameWidth : length;
            max = Math.Max(0, Math.Min(fromLeft, limit));
            min = Math.Max(0, Math.Min(fromRight, limit));
            ifEqual = Math.Abs(max - min) < 1e-4;
        }

        /// <summary>
        /// Aligning cripples with studs can be switched for main frames (wood or steel studs) that
        /// have openings; other frames have no cripples to align. Cripples aligned with the studs
        /// stand on the studs' grid places, so a move stored with a cripple no longer applies.
        /// </summary>
        public static bool IsAllignByCripplesAllowed(bool allign, TotalFrame frame)
        {
            if (frame?.CommonWallFrameInfo?.ToolsSettings == null)
            {
                return false;
            }
            bool allowed = frame.GetConfigurationType().IsMainFrame() && frame.HasFrameOpenings();
            if (allowed && allign)
            {
                frame.GetAllCrippleManagers().SelectMany(x => x.GetAllSegments()).SelectMany(x => x.ProfileCurve.GetAllFramingBeams()).ToList()
                    .ForEach(x => x.RemoveSetting(MoveStudService.MoveStudSettingKey));
            }
            return allowed;
        }

        /// <summary>
        /// Sets the first gaps of the frame to align so that one of its studs stands on studCurve
        /// (with a second curve, the last stud stands on studCurve2 and the layout is free for
        /// both ends), then updates the frame. Returns what the update returns (true when the
        /// user stopped it). The stud of the frame with the uid stands on its new grid place, so a
        /// move stored with it no longer applies. The flag about studs of the same host is not
        /// needed for the layout.
        /// </summary>
        public static bool UpdateStudAllignement(FramingUpdater updater, Document doc, WallAndFrames allignFrame,
            WallAndFrames allignWithFrame, string studUid, WallFramingManager frameManager, FrameDatumPlane profilePlane,
            Curve studCurve, Curve studCurve2, SpacingType spacingType, bool externalStudsAreFromOtherFramesInSameFrameHost)
        {
            TotalFrame frame = allignFrame?.Frames?.FirstOrDefault();
            if (frame == null || studCurve == null || updater == null || frameManager == null)
            {
                return false;
            }
            EndFrameSegment leftEnd = frame.SideSegments?.Find(x => x.Side == FrameSide.Left);
            EndFrameSegment rightEnd = frame.SideSegments?.Find(x => x.Side == FrameSide.Right);
            Line leftLine = leftEnd?.ProfileCurve?.GetLine();
            Line rightLine = rightEnd?.ProfileCurve?.GetLine();
            if (leftLine == null || rightLine == null)
            {
                return false;
            }

            XYZ lCur = OnPlane(profilePlane, leftLine.GetEndPoint(0));
            XYZ rCur = OnPlane(profilePlane, rightLine.GetEndPoint(0));
            XYZ a = OnPlane(profilePlane, studCurve.GetEndPoint(0));
            double studB = frameManager.FramingSymbols?.VerticalStudSymbol?.B ?? 0;
            double frameWidth = lCur.DistanceTo(rCur) + studB;

            GetDLRs(allignFrame, studB / 2, studB / 2, frameWidth, a, lCur, rCur, frame.GetSideOffset(FrameSide.Left),
                frame.GetSideOffset(FrameSide.Right), out _, out double fromLeft, out double fromRight);

            frame.FindVerticalSegmentByBeamUid(studUid)?.ProfileCurve.FramingBeamsMngr.Find(studUid)?.RemoveSetting(MoveStudService.MoveStudSettingKey);
            CommonFrameInfo info = frame.CommonWallFrameInfo;
            if (studCurve2 != null)
            {
                XYZ a2 = OnPlane(profilePlane, studCurve2.GetEndPoint(0));
                GetDLRs(allignFrame, studB / 2, studB / 2, frameWidth, a2, lCur, rCur, frame.GetSideOffset(FrameSide.Left),
                    frame.GetSideOffset(FrameSide.Right), out _, out double fromLeft2, out double fromRight2);
                // The nearer stud to the left end gives the left gap, the other the right gap.
                info.StudSpacingType = SpacingType.FreeBoth;
                info.SetDGLR(FrameSide.Left, Math.Min(fromLeft, fromLeft2));
                info.SetDGLR(FrameSide.Right, Math.Min(fromRight, fromRight2));
            }
            else
            {
                switch (spacingType)
                {
                    case SpacingType.End:
                        info.StudSpacingType = SpacingType.End;
                        info.SetDGLR(FrameSide.Right, FirstGap(fromRight, info.SPLM));
                        break;
                    default:
                        info.StudSpacingType = SpacingType.Start;
                        info.SetDGLR(FrameSide.Left, FirstGap(fromLeft, info.SPLM));
                        break;
                }
            }

            return updater.UpdateFrame(frame, true, null, false, frameManager.ProfileTopCenterPoint);
        }

        /// <summary>
        /// Studs of a frame that is not a main frame (furring, battens, secondary studs) follow the
        /// main frame of the same host when both are laid out at the same spacing: the frame takes
        /// the main frame's spacing rule and first gaps, so its studs stand over the main studs.
        /// Main frames, and frames laid out on the project grid, are left as they are.
        /// </summary>
        public static void AllignWithMainFrame(WallFramingManager frameManager, FramingUpdater updater)
        {
            TotalFrame frame = frameManager?.Frame;
            CommonFrameInfo info = frame?.CommonWallFrameInfo;
            if (info == null || frame.GetConfigurationType().IsMainFrame())
            {
                return;
            }
            try
            {
                if (frame.DefaultFrameInfo?.DefaultVerticalStudsInfo?.AllignWithGrid == true)
                {
                    return;
                }
                TotalFrame mainFrame = frameManager.FrameHost.GetTotalFramesFromElement()
                    .FirstOrDefault(x => x != null && x != frame && x.CommonWallFrameInfo != null && x.GetConfigurationType().IsMainFrame());
                CommonFrameInfo mainInfo = mainFrame?.CommonWallFrameInfo;
                if (mainInfo == null || Math.Abs(mainInfo.SPLM - info.SPLM) > Tolerance)
                {
                    return;
                }
                info.StudSpacingType = mainInfo.StudSpacingType;
                info.SetDGLR(FrameSide.Left, mainInfo.DGL1);
                info.SetDGLR(FrameSide.Right, mainInfo.DGR1);
            }
            catch
            {
                // A frame that cannot be matched keeps its own layout.
            }
        }

        /// <summary>The first gap that puts a stud at the given distance: the distance less whole spacings.</summary>
        private static double FirstGap(double distance, double spacing)
        {
            if (spacing <= Tolerance || distance <= spacing)
            {
                return distance;
            }
            double rest = distance - Math.Floor(distance / spacing) * spacing;
            return rest < Tolerance ? spacing : rest;
        }

        private static XYZ OnPlane(FrameDatumPlane plane, XYZ point)
        {
            if (plane == null || point == null)
            {
                return point;
            }
            try
            {
                return plane.PushPointsOnPlane(point);
            }
            catch
            {
                return point;
            }
        }
    }
}
