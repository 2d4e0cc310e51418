using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    /// <summary>
    /// Placing the stud of a vertical segment, and taking in calculated segments beyond the
    /// existing ones.
    /// </summary>
    public partial class StudsUpdater
    {
        /// <summary>
        /// Overwrites the existing segments from the first calculated ones, then adds the
        /// remaining calculated segments with new studs.
        /// </summary>
        private void UpdateUnEqualCountAddVerticalSegmentGroup(VerticalFrameSegmentGroup toUpdateSegmentGroup, VerticalFrameSegmentGroup updateFromSegmentGroup)
        {
            try
            {
                UpdateEqualCountOrLessVerticalSegmentGroup(toUpdateSegmentGroup, updateFromSegmentGroup);
                for (int i = toUpdateSegmentGroup.Segments.Count; i < updateFromSegmentGroup.Segments.Count; i++)
                {
                    VerticalFrameSegment added = updateFromSegmentGroup.Segments[i];
                    toUpdateSegmentGroup.Segments.Add(added);
                    UpdateVertical(added);
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Fits the segment's stud to the segment's insert line between the plates: a placed,
        /// unlocked stud is moved there, a missing one is created (with the stud type of the
        /// frame), and the stud gets the frame's common parameters and is turned as the first
        /// item of the frame's stud block says. A segment in an opening with its trimmers and kings
        /// gets no stud (its stud, if any, is removed). What the user did to the stud stays: a deleted
        /// one is not placed, a moved one stands moved by its distance, a flipped one is turned
        /// the other way.
        /// </summary>
        internal void UpdateVertical(VerticalFrameSegment segment)
        {
            if (segment?.ProfileCurve == null)
            {
                return;
            }
            Line insertCurve = segment.GetInsertCurve(_frameManager.DatumPlane, _doc, _frame,
                uid => _frame.SearchTopProfileSegment(uid), uid => _frame.SearchBottomProfileSegment(uid));
            FramingBeam fb = segment.ProfileCurve.FramingBeamsMngr?.FramingBeams?.FirstOrDefault();
            if (new StudsCalculator(_frameManager).IsInOpening(segment.ProfileCurve.GetStartPoint()))
            {
                segment.RemoveAllBeams(_doc);
                return;
            }
            if (insertCurve == null || DeleteStudService.DeleteStudIfHasDeleteSetting(fb, _doc, segment.ProfileCurve))
            {
                return;
            }
            insertCurve = MoveStudService.MoveStudLineIfHasSettings(insertCurve, fb, _frame.CommonWallFrameInfo.FrameV.LeftToRight);
            FamilySymbol symbol = segment.ProfileCurve.FramingBeamsMngr?.GetDefaultSymbol(_doc)
                                  ?? _frameManager.FramingSymbols.VerticalStudSymbol.Symbol;
            bool disallowJoins = _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins ?? false;

            FamilyInstance beam = segment.ProfileCurve.PlaceFirstBeam(_frame, _doc, _frameManager.FrameHost.UniqueId,
                _frameManager.FrameHostLevel, insertCurve, symbol, disallowJoins, out bool locked);
            if (locked || beam == null)
            {
                return;
            }
            beam.SetCenterAndOtherCommonParameters(_frame.GetCreateBeamData(), isForCompundStructur: false);
            ItemInJoinVm item = _frame.DefaultFrameInfo?.DefaultVerticalStudsInfo?.Block?.Definition?.Items?.FirstOrDefault()?.JoinItemDefinition;
            if (item != null)
            {
                StudCreatorUpdaterBase.Rotate(_frameManager, beam, segment, item, segment.ProfileCurve.FramingBeamsMngr.FramingBeams[0]);
            }
            VerticalFrameSegment.SetSideParameterToBeam(beam, segment.Side);
        }
    }
}
