/*
 * Configures the shared header/sill updater for the header above an opening. It takes the custom
 * header connection and the header's rotate-by-slope flag and sets the header flag. The side
 * lengthenings come from the header side offsets using the standard header stud type. The
 * perpendicular start offset is the opening's top offset, taken at the segment's angle to the
 * ground. The x axis is the negated cross product of the segment direction and the face normal, as
 * in the base class, which points the offset opposite to the sill's.
 */
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.HeaderFrame
{
    public class ComplexHeaderUpdater : ComplexHeaderSillBase
    {
        public ComplexHeaderUpdater(FrameOpening fOpening, WallFramingManager frameManager) : base(fOpening, frameManager)
        {
            _customConnection = fOpening.OpeningSettings.CustommHeaderType;
            _rotateBySlope = FOpening.OpeningHeader.RotateBySlope;
            _isHeader = true;
        }


        /// <summary>
        /// Each placed beam is registered as a header stud, passing the join item's ExtendEnds
        /// setting.
        /// </summary>
        protected override void UpdateParametersSpecificToBottomPlateOnly(ProfileSegment segment, FamilyInstance beam, CustomJoinItemAnalyzed item)
        {
            //rule: should set startExt,endExt,Headers,offsets only if element directly assignet to bottom plate
            HeaderUpdaterBase.OnHeaderAdded(beam, false, StudType.HeaderStud, null, null, item.Item.JoinItemDefinition.ExtendEnds);
        }

        protected override double GetRightSideLengthen()
        {
            return HeaderStartEndDataSetter.GetSideOffsetForHeaderRight(FOpening, _doc, Frame, GLOBAL_SETTINGS.StandartHeaderStudType).FinalOffset;
        }

        protected override double GetLeftSideLengthen()
        {
            return HeaderStartEndDataSetter.GetSideOffsetForHeaderLeft(FOpening, _doc, Frame, GLOBAL_SETTINGS.StandartHeaderStudType).FinalOffset;
        }

        protected override double GetOffsetPerpendicularToSegment(ProfileSegment segment)
        {
            // The angle is computed from the host's face and the segment direction, so sloped
            // header segments can get a different top offset than level ones.
            return FOpening.GetTopOffset(BeamCreator.GetAnglePerpendicularyWithGround(DatumPlane.FrameHost.Fv,
                                          segment.ProfileCurve.GetVector()), true);
        }

        protected override XYZ GetXAxis(ProfileSegment segment)
        {
            var vect = segment.ProfileCurve.GetVector();
            var crossRes = vect.CrossProduct(_fv.Normal);
            return crossRes.Negate();
        }
    }
}
