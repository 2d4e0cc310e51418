/*
 * Configures the shared header/sill updater for the sill below an opening. It takes the custom
 * sill connection and the sill's rotate-by-slope flag and clears the header flag, so the bottom of
 * the opening profile is used. The side lengthenings come from the sill side offsets. The
 * perpendicular start offset is the opening's bottom offset, with no dependence on segment angle.
 * The x axis is not negated, so the offset pushes the start point to the opposite side from the
 * header's.
 */
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.HeaderFrame
{
    public class ComplexSillUpdater : ComplexHeaderSillBase
    {
        public ComplexSillUpdater(FrameOpening fOpening, WallFramingManager frameManager) : base(fOpening, frameManager)
        {
            _customConnection = fOpening.OpeningSettings.CustomSillType;
            _rotateBySlope = FOpening.OpeningSill.RotateBySlope;
            _isHeader = false;
        }


        /// <summary>
        /// Each placed beam is registered as a sill, passing the join item's ExtendEnds setting.
        /// </summary>
        protected override void UpdateParametersSpecificToBottomPlateOnly(ProfileSegment segment, FamilyInstance beam, CustomJoinItemAnalyzed item)
        {
            //rule: should set startExt,endExt,Headers,offsets only if element directly assignet to bottom plate
            SillUpdaterBase.OnSillAdded(beam, false, null, null, item.Item.JoinItemDefinition.ExtendEnds);
        }

        protected override double GetRightSideLengthen()
        {
            return HeaderStartEndDataSetter.GetSideOffsetForSillRight(FOpening, _doc, Frame).FinalOffset;
        }

        protected override double GetLeftSideLengthen()
        {
            return HeaderStartEndDataSetter.GetSideOffsetForSillLeft(FOpening, _doc, Frame).FinalOffset;
        }

        protected override double GetOffsetPerpendicularToSegment(ProfileSegment segment)
        {
            return FOpening.GetBottomOffset(true);
        }

        protected override XYZ GetXAxis(ProfileSegment segment)
        {
            var vect = segment.ProfileCurve.GetVector();
            // Without the header's Negate, the same offset value moves the sill's start point in
            // the opposite direction.
            return vect.CrossProduct(_fv.Normal);
        }
    }
}
