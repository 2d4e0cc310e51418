using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Split;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Frame.Layers;
using MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using MideLia.Utilities;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update
{
    /// <summary>
    /// The T joins of frames built as panels (the counterpart of TopBottomExtender, which joins
    /// frames that are not panels): where an end of this frame butts against another wall as at a
    /// T join, this frame's top and bottom plates are lengthened to the joint and the panel frame
    /// of the other wall in the same layer is split there (a T join split of all its top and
    /// bottom plates, kept with that frame for its next update).
    /// </summary>
    public class TJoinPanelSplitter
    {
        private TotalFrame Frame { get; }

        private CoreConnectionInfo ConnectionInfo { get; }

        private HostObjectProfileInLayer CurrentWallProfile { get; }

        public TJoinPanelSplitter(TotalFrame frame, CoreConnectionInfo connectionInfo, HostObjectProfileInLayer wallsProfile)
        {
            Frame = frame;
            ConnectionInfo = connectionInfo;
            CurrentWallProfile = wallsProfile;
        }

        public void ExtendToAndSplit()
        {
            if (!Frame.DefaultFrameInfo.DefaultCommonFramingSettings.FramePanels)
            {
                return;
            }
            ExtendToAndSplit(ConnectionInfo.CoreStartInfo, ConnectionInfo.CoreStart);
            ExtendToAndSplit(ConnectionInfo.CoreEndInfo, ConnectionInfo.CoreEnd);
        }

        private void ExtendToAndSplit(WallJoinInfo connectionInfo, XYZ coreEndPoint)
        {
            try
            {
                if (connectionInfo == null || coreEndPoint == null || !connectionInfo.IsJoined
                    || !(connectionInfo._wall0JoinType.IsTJoin() || connectionInfo._wall0JoinType.IsTButt()))
                {
                    return;
                }
                Document doc = connectionInfo._wall1.Document;
                Extend(TopBottomExtender.GetBeamsForExtendingTop(Frame, doc, out string topEnd, coreEndPoint), topEnd, coreEndPoint);
                Extend(TopBottomExtender.GetBeamsForExtendingBottom(Frame, doc, out string bottomEnd, coreEndPoint), bottomEnd, coreEndPoint);
                SplitJoinedPanel(connectionInfo, coreEndPoint, doc);
            }
            catch
            {
                // ignored: the other end is still handled.
            }
        }

        /// <summary>
        /// Lengthens the given end of each plate by its distance to the plane through the joint
        /// across the frame; plates reaching past it are not shortened.
        /// </summary>
        private void Extend(List<System.Tuple<int, List<FamilyInstance>>> rows, string lengthenEnd, XYZ coreEndPoint)
        {
            XYZ leftToRight = Frame.CommonWallFrameInfo.FrameV.LeftToRight;
            foreach (FamilyInstance beam in rows.SelectMany(x => x.Item2))
            {
                Curve curve = (beam.Location as LocationCurve)?.Curve;
                if (curve == null)
                {
                    continue;
                }
                XYZ end = lengthenEnd == GLOBAL_PARAMETERS.BEAM_LENGTHEN_END ? curve.GetEndPoint(1) : curve.GetEndPoint(0);
                XYZ outward = end - (lengthenEnd == GLOBAL_PARAMETERS.BEAM_LENGTHEN_END ? curve.GetEndPoint(0) : curve.GetEndPoint(1));
                double distance = (coreEndPoint - end).DotProduct(leftToRight);
                if (outward.DotProduct(leftToRight) < 0)
                {
                    distance = -distance;
                }
                FramingParameterUtils.SetParameterValue(beam, lengthenEnd, System.Math.Max(0, distance));
            }
        }

        /// <summary>
        /// Adds a T join split at the joint to the top and bottom plate segments of the other
        /// wall's panel frame in this layer that the joint crosses (once per plane).
        /// </summary>
        private void SplitJoinedPanel(WallJoinInfo connectionInfo, XYZ coreEndPoint, Document doc)
        {
            var otherHost = new FramingHost(connectionInfo._wall1);
            TotalFrame other = otherHost.GetTotalFramesFromElement()
                .FirstOrDefault(x => x?.LayerInfo != null && LayerComparer.IsEqual(doc, x.LayerInfo.MainLayer, CurrentWallProfile.GetCurrentLayer()));
            if (other == null || !other.DefaultFrameInfo.DefaultCommonFramingSettings.FramePanels)
            {
                return;
            }
            XYZ otherLeftToRight = other.CommonWallFrameInfo.FrameV.LeftToRight;
            Plane plane = otherLeftToRight.NewPlane(coreEndPoint);
            bool added = false;
            foreach (ProfileSegment segment in other.GetTopPlateSegments().Concat(other.GetBottomPlateSegments()))
            {
                if (!Crosses(segment, coreEndPoint, otherLeftToRight))
                {
                    continue;
                }
                if (segment.Splits == null)
                {
                    segment.Splits = new SegmentSplits();
                }
                if (segment.Splits.Splits.Any(x => x.SplitPlane != null && DoubleUtilities.IsZero(PlaneUtils.GetDistanceBetweenPlanes(x.SplitPlane.FramePlane, plane))))
                {
                    continue;
                }
                var split = new SegmentSplitInfo
                {
                    SplitReason = SplitReasons.TJoin,
                    SplitPlateType = SplitPlateTypes.All,
                    SplitPlane = new FrameDatumPlane(otherHost, plane)
                };
                split.Settings.Add(SettingsConstants.TJoinnerUID, connectionInfo._wall0.UniqueId);
                split.Settings.Add(SettingsConstants.PlateNumber, -99);
                split.Settings.Add(SettingsConstants.SplitTop, true);
                split.Settings.Add(SettingsConstants.SplitBottom, true);
                segment.Splits.Splits.Add(split);
                added = true;
            }
            if (added)
            {
                other.PersistOn(otherHost, other.LayerInfo.MainLayer, false);
            }
        }

        /// <summary>
        /// The joint lies strictly between the ends of the segment along the frame.
        /// </summary>
        private static bool Crosses(ProfileSegment segment, XYZ point, XYZ leftToRight)
        {
            if (segment?.ProfileCurve == null)
            {
                return false;
            }
            double start = (segment.ProfileCurve.GetStartPoint() - point).DotProduct(leftToRight);
            double end = (segment.ProfileCurve.GetEndPoint() - point).DotProduct(leftToRight);
            return start * end < 0;
        }
    }
}
