using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Frame;
using FramingBeam = MideLia.Revit.FramingExtensions4D.Classes.DataClasses.FramingBeam;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    /// <summary>
    /// What every placed stud-like member (studs, cripples, trimmers) gets once it stands: its
    /// turn about its own axis, row and 180-degree parameters, and the slopes of its cut ends
    /// against the plates it meets.
    /// </summary>
    public static class StudCreatorUpdaterBase
    {
        /// <summary>
        /// A member turned by 90 degrees lies across the frame (on walls about the frame's
        /// normal, elsewhere facing it); any other member is turned by the frame's right side
        /// rotate type. A member the user flipped (its beam record flagged) is turned the other
        /// way. Returns whether the top and bottom slopes are written with a minus sign.
        /// </summary>
        public static bool Rotate(WallFramingManager frameManager, FamilyInstance beam, VerticalFrameSegment segment, ItemInJoinVm item,
            FramingBeam fb = null)
        {
            var frame = frameManager.Frame;
            bool rotate180 = FlipStudService.CalculateFlipIfHasSettings(fb, item.Rotate180);
            if (item.Rotate90)
            {
                XYZ baseVec = frame.CommonWallFrameInfo.FrameV.Normal.Negate();
                if (GLOBAL_STATE.IsWall())
                {
                    UtilsWallPlus.RotateBeamY(frame.Get180(), null, beam, rotate180, baseVec);
                }
                else
                {
                    CommonTypeInfoBase.RotateBeamRevit(frame.GetCreateBeamData(), beam, baseVec.Negate(), rotate180, null);
                }

                return false;
            }

            return CommonTypeInfoBase.RotateByRightSideRotateType(frame, beam, segment?.Side ?? FrameSide.Undefined, rotate180);
        }

        /// <summary>
        /// An end that meets no plate segment is written as not connected.
        /// </summary>
        public static void UpdateParameters(WallFramingManager frameManager, FamilyInstance beam, CustomJoinItemAnalyzed item,
            VerticalFrameSegment segment, ProfileSegment joinsToTopSegment, ProfileSegment joinsToBottomSegment, FramingBeam fb,
            bool writeSide)
        {
            var frame = frameManager.Frame;
            BeamCreator.SetCenterAndOtherCommonParameters(beam, frame.GetCreateBeamData(), false);
            bool rotateWithMinusY = Rotate(frameManager, beam, segment, item.Item.JoinItemDefinition, fb);
            CustomJoinUpdaterUtils.SetRowParameter(beam, item);
            BeamCreator.SetRotatedParametersSpecialCase180(beam, item);

            BeamCreator.SetRoofSlope(beam, segment, frame, item.Item.JoinItemDefinition.ExtendEnds,
                joinsToTopSegment == null, joinsToBottomSegment == null, joinsToTopSegment, joinsToBottomSegment,
                rotateWithMinusY, false, true);
            fb?.SetSetting("setTopBottomSlopeWithMinusSign", rotateWithMinusY);

            if (writeSide && frame.CommonWallFrameInfo.ToolsSettings.WriteLeftRightToRightSideRotateType)
            {
                VerticalFrameSegment.SetSideParameterToBeam(beam, segment.Side);
            }
        }
    }
}
