/*
 * Keeps the header or sill plates of an opening in step with a freshly computed bottom profile
 * model. CreateUpdate fills miter values on the model's segments, sets FindNode and applies an
 * optional side offset. It then either refreshes the frame's existing segments in place or deletes
 * them and adopts the model's segments. Each segment then passes through UpdateBottom, which walks
 * its beam slots, asks the virtual GetInsertCurve for a curve, creates or relocates the beam, and
 * then sets its parameters and raises header or sill notifications. Exceptions are caught and
 * discarded at most levels, so a failing segment does not stop the others.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.ElementUtils;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.Database;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Lengthen;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.SimpleUpdaters.SimpleSecondaryMemberUpdaters;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using ConversionFactors;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.HeaderFrame
{
    public class HeaderFrameUpdaterBase : SimpleBottomFrameUpdaterBase
    {
        protected readonly FrameOpening FOpening;
        protected readonly FrameDatumPlane DatumPlane;

        /// <summary>
        /// Passed as the plate count when each segment is initialized; a value of 1 gives one plate
        /// slot per segment unless a subclass changes it.
        /// </summary>
        protected int CountOfPlatesVertically = 1;


        /// <summary>
        /// Assigned only inside CreateUpdate once the model has a left segment group; it then looks
        /// up a profile node by UID in that model, and finding none yields null.
        /// </summary>
        protected Func<string, ProfileNode> FindNode;

        protected readonly TotalFrame Frame;
        protected readonly FamilySymbolAndDimensionData FramingSymbol;
        /// <summary>
        /// Built once in the constructor from the plate-1 symbol and used in UpdateParameters to
        /// rotate every placed beam.
        /// </summary>
        private readonly CommonTypeInfoBase _frameHeaderConfig;
        protected readonly double CoreLayerWidth;
        /// <summary>
        /// Selects header or sill behaviour: it feeds the miter fill, the top/bottom plate flag
        /// (inverted) and the choice between header and sill notifications.
        /// </summary>
        private readonly bool _isHeader;

        public HeaderFrameUpdaterBase(FrameOpening fOpening, TotalFrame frame, FrameDatumPlane datumPlane,
            Level frameLevel, double coreLayerWidth, bool rotate180, bool isHeader) :
            base(datumPlane.FrameHost.Document, frameLevel)
        {
            _isHeader = isHeader;
            FOpening = fOpening;
            Frame = frame;
            DatumPlane = datumPlane;
            CoreLayerWidth = coreLayerWidth;
            // GetFramingSymbol is virtual and runs before any derived constructor body, so an
            // override cannot rely on fields its own constructor sets; its H, B and Symbol are
            // read immediately below.
            FramingSymbol = GetFramingSymbol(1);

            _frameHeaderConfig = new CommonTypeInfoBase
            {
                Doc = Doc, Depth = FramingSymbol.H, Width = FramingSymbol.B,
                TypeUID = FramingSymbol.Symbol.UniqueId
            };
            // Type info is refreshed before the rotation flags are set, so the flags set here are
            // applied last.
            _frameHeaderConfig.UpdateTypeInfo(Doc);
            _frameHeaderConfig.Rotate90 = GLOBAL_STATE.IsWall();
            _frameHeaderConfig.Rotate180 = rotate180;
        }


        protected void CreateUpdate(BottomProfileModel neededModel, Action<BottomProfileModel> addSideOffset,
            OpeningHeaderFrame fOpeningHeaderFrame, bool rotateBySlope)
        {
            // Without a left segment group nothing is changed, and FindNode keeps any earlier
            // value.
            if (neededModel?.LeftSegmentGroup != null)
            {
                var useTrueForHeader = true;
                var useMitterTopBottomPlates = Frame.CommonWallFrameInfo.ToolsSettings.MitterTopBottomPlates.Value;
                // Roofs always miter their plates, whatever the tool setting says.
                if (GLOBAL_STATE.IsRoof())
                {
                    useMitterTopBottomPlates = true;
                }

                // Miters are filled on the model's segments before they are copied or adopted,
                // with a zero offset for every segment and an empty second segment list.
                MitterByParameters.FillMiterByParameterValues(DatumPlane.BottomToTop, useTrueForHeader,
                    FramingSymbol.B, (start, segment) => 0,
                    Frame, rotateBySlope, neededModel.LeftSegmentGroup?.Segments,
                    new List<BottomProfileSegment>(), _isHeader, useMitterTopBottomPlates,
                    Frame.CommonWallFrameInfo.ToolsSettings
                        .ApplyMitterOffToWallToolMitterTopBottomPlates);

                FindNode = (uid) =>
                    { return neededModel.ProfileNodes.Find(x => x.UID == uid); };
                // Always true here, so matched segments may take over the model's profile nodes.
                var canChangeProfileNodes = true;
                if (addSideOffset != null)
                {
                    // The side offset changes the model before the count comparison below, so it
                    // must not add or remove segments expecting the old count.
                    addSideOffset(neededModel);
                }

                // For example, three existing and three new segments are updated in place and keep
                // their beams, while two existing and three new cause the two to be deleted and
                // replaced.
                if (neededModel.LeftSegmentGroup.Segments.Count == fOpeningHeaderFrame.Segments.Segments.Count)
                {
                    UpdateEqualCountBottomSegments(fOpeningHeaderFrame.Segments.Segments,
                        neededModel.LeftSegmentGroup.Segments, canChangeProfileNodes);
                }
                else
                {
                    //need to readjust_replace all segments
                    fOpeningHeaderFrame.Segments.Segments = UpdateUnEqualCountAddBottomSegments(
                        fOpeningHeaderFrame.Segments.Segments, neededModel.LeftSegmentGroup.Segments);
                }
            }
        }


        /// <summary>
        /// Clears the left end flag on the first segment and the right end flag on the last; an
        /// empty list makes FirstOrDefault return null, and the resulting exception is swallowed.
        /// </summary>
        private static void TurnOfLeftRightForMostAutsideSegments(BottomProfileModel neededModel)
        {
            try
            {
                //we want to leave only the left start for the first splice, and the right end for the last splice
                //and then update the bottom spliced segments parameters in UpdateUnEqualCountAddBottomSegments
                neededModel.LeftSegmentGroup.Segments.FirstOrDefault().IsEndLeft = false;
                neededModel.LeftSegmentGroup.Segments.LastOrDefault().IsEndRight = false;
            }
            catch
            {
            }
        }

        private void UpdateEqualCountBottomSegments(List<BottomProfileSegment> toUpdateSegmentGroup,
            List<BottomProfileSegment> updateFromSegmentGroup, bool canChangeProfileNodes)
        {
            // The guard repeats the count check, so a null list or a mismatch silently does
            // nothing.
            try
            {
                //these segments are equal in count
                if (toUpdateSegmentGroup != null && updateFromSegmentGroup != null &&
                    toUpdateSegmentGroup.Count == updateFromSegmentGroup.Count)
                {
                    UpdateEqualCountOrLessBottomSegments(toUpdateSegmentGroup, updateFromSegmentGroup,
                        canChangeProfileNodes);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Indexes the source list by the target's count, so the source must be at least as long;
        /// each pair copies info and then rebuilds beams.
        /// </summary>
        private void UpdateEqualCountOrLessBottomSegments(List<BottomProfileSegment> toUpdateSegmentGroup,
            List<BottomProfileSegment> updateFromSegmentGroup,
            bool canChangeProfileNodes)
        {
            //update existing
            for (var i = 0; i < toUpdateSegmentGroup.Count; i++)
            {
                toUpdateSegmentGroup[i].UpdateInfo(updateFromSegmentGroup[i], canChangeProfileNodes);
                UpdateBottom(toUpdateSegmentGroup[i], CountOfPlatesVertically);
            }
        }


        private List<BottomProfileSegment> UpdateUnEqualCountAddBottomSegments(
            List<BottomProfileSegment> toUpdateSegmentGroup, List<BottomProfileSegment> updateFromSegmentGroup)
        {
            try
            {
                // Removes the old segments' elements from the document before the list is emptied,
                // so no stale beams remain.
                FrameDeleter.Delete(toUpdateSegmentGroup.Cast<ProfileSegment>().ToList(), Doc);
                toUpdateSegmentGroup.Clear();
                // The list object held by the header frame is reused, not replaced, and the caller
                // assigns back this same reference.
                updateFromSegmentGroup.ForEach(x => { toUpdateSegmentGroup.Add(x); });
                if (updateFromSegmentGroup != null)
                {
                    for (var i = 0; i < updateFromSegmentGroup.Count; i++)
                    {
                        if (updateFromSegmentGroup[i] != null)
                        {
                            // New segments are initialized and built here, since they have no
                            // prior beams.
                            UpdateBottom(updateFromSegmentGroup[i], CountOfPlatesVertically);
                        }
                    }
                }
            }
            catch
            {
            }

            return toUpdateSegmentGroup;
        }

        public void UpdateBottom(BottomProfileSegment bottomSegment, int neededCount)
        {
            try
            {
                if (bottomSegment != null)
                {
                    // The callback adds an empty beam slot whenever the segment needs more slots
                    // than it has.
                    bottomSegment.InitializeSegment(neededCount, DatumPlane.FrameHost.Document,
                        CreateDefaultBottomBeam);
                    //update beam parameters
                    var originalBottomCurve = bottomSegment.ProfileCurve.GetCurve();
                    var originalBottomSegmentLength = bottomSegment.Length;
                    // A segment collinear with the bottom-to-top direction runs vertically; such
                    // segments get no plates, and any they had are removed.
                    var hasVerticalCripples = IsVerticalCreateRidges(bottomSegment);
                    if (!hasVerticalCripples)
                    {
                        for (var i = 0; i < bottomSegment.ProfileCurve.FramingBeamsMngr.FramingBeams.Count; i++)
                        {
                            // Slot index i uses the symbol for plate number i + 1, so slot 0 uses
                            // plate 1, the same symbol the constructor reads.
                            UpdateBottom(bottomSegment, DatumPlane.BottomToTop, i,
                                GetFramingSymbol(i + 1));
                            //we dont want to change the original refenrece planes
                            bottomSegment.ProfileCurve.SetCurve(originalBottomCurve);
                            bottomSegment.Length = originalBottomSegmentLength;
                        }
                    }
                    else
                    {
                        bottomSegment.RemoveAllBeams(Doc);
                    }
                }
            }
            catch
            {
            }
        }

        private void UpdateBottom(BottomProfileSegment bottomSegment, XYZ frameBottomToTopDirection, int i,
            FamilySymbolAndDimensionData framingSymbol)
        {
            try
            {
                // Beams that have been split are left untouched.
                if (!bottomSegment.ProfileCurve.FramingBeamsMngr.FramingBeams[i].HasSplits())
                {
                    var beam = bottomSegment.ProfileCurve.FramingBeamsMngr.FramingBeams[i].GetBeam(Doc);
                    var insertCurve = GetInsertCurve(bottomSegment, i, framingSymbol);
                    // The insert curve is cast to Line, so a non-line curve reaches the overlay
                    // check as null; if the check refuses, the slot's beam is deleted.
                    if (OpeningUpdater.OverlayManagerSingelton.CanAddSillHeader(insertCurve as Line, framingSymbol.Symbol,
                            DatumPlane.BottomToTop,
                            false))
                    {
                        // A locked beam is neither moved nor recreated, but its parameters are
                        // still refreshed below.
                        if (!BeamCreator.IsBeamLocked(beam))
                        {
                            bool useBeamInfoJoins = Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value;
                            if (beam != null)
                            {
                                beam.AssignLocationCurve(insertCurve, framingSymbol.Symbol,
                                    bottomSegment.ProfileCurve.FramingBeamsMngr, useBeamInfoJoins);
                            }
                            else
                            {
                                // A new beam is tagged with the host's UniqueId and the opening
                                // UID, then stored in slot i so later updates relocate it instead
                                // of creating another.
                                beam = BeamCreator.CreateBeam(Frame.GetCreateBeamData(), DatumPlane.FrameHost.UniqueId,
                                    Doc,
                                    framingSymbol.Symbol, FrameLevel,
                                    insertCurve, useBeamInfoJoins,
                                    false, FOpening.OpeningInfo.OpeningUID, false);
                                    
                                bottomSegment.ProfileCurve.FramingBeamsMngr.FramingBeams[i] =
                                    new FramingBeam(beam, "");
                            }
                        }
                        UpdateParameters(bottomSegment, i, beam, insertCurve);
                    }
                    else
                    {
                        DocumentUtils.DeleteElement(beam);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Order matters: plate flag and common parameters first, then rotation, slope, miter and
        /// optional analytical extensions, and finally the header or sill notification, which sees
        /// the fully set beam.
        /// </summary>
        private void UpdateParameters(BottomProfileSegment bottomSegment, int i, Element beam, Curve insertCurve)
        {
            if (beam != null)
            {
                try
                {
                    // Passes true for sills and false for headers.
                    BeamCreator.SetTopBottomPlate(beam, !_isHeader, Frame);
                    BeamCreator.SetCenterAndOtherCommonParameters(beam, Frame.GetCreateBeamData());
                    _frameHeaderConfig?.RotateBeamByParameter(Frame.GetCreateBeamData(), DatumPlane, beam as FamilyInstance,
                        DatumPlane.LeftToRight, true);
                    // The slope is taken from the insert curve's direction relative to the datum
                    // plane, not from the beam's current location.
                    var angle = BeamCreator.GetSlope(VectorUtils.GetVectorOfCurve(insertCurve), DatumPlane, true);
                    BeamCreator.SetAngle(beam, angle, true);
                    BeamCreator.MitterByParameter(beam, null, bottomSegment, Frame, true, false);
                    // Analytical ends are lengthened only when the global setting is on, using the
                    // segment's two stored values.
                    if (GLOBAL_SETTINGS.LENGTHEN_ANALYTICAL_LINES)
                    {
                        FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.ANALYTICAL_START,
                            bottomSegment.LengthenAnalyticalLines0);
                        FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.ANALYTICAL_END,
                            bottomSegment.LengthenAnalyticalLines1);
                    }

                    if (_isHeader)
                    {
                        // Headers are announced with the header stud type and the extend settings
                        // for this slot.
                        HeaderUpdaterBase.OnHeaderAdded(beam, false, StudType.HeaderStud, null, null,
                            GetExtendSettings(i));
                    }
                    else
                    {
                        SillUpdaterBase.OnSillAdded(beam, false, null, null, GetExtendSettings(i));
                    }
                }
                catch
                {
                }
            }
        }

        private void CreateDefaultBottomBeam(ProfileSegment bottomSegment, int i)
        {
            // The slot index is ignored; each call appends one empty beam slot.
            bottomSegment.ProfileCurve.FramingBeamsMngr.AddEmptyFramingBeam(Doc);
        }

        public bool IsVerticalCreateRidges(BottomProfileSegment bottomSegment)
        {
            //we do not want to create ridges in this case as its a special case
            if (LengthenCrippleZoneSpecialCase.IsSpecialCase(FOpening, Frame))
            {
                return false;
            }

            // Collinearity is tested with a 0.001 tolerance.
            return VectorUtils.IsCollinearVectors(DatumPlane.BottomToTop, bottomSegment.ProfileCurve.GetVector(),
                0.001);
        }

        /// <summary>
        /// The base returns null; subclasses supply the plate symbol by number, starting at 1.
        /// </summary>
        public virtual FamilySymbolAndDimensionData GetFramingSymbol(int plateNumber)
        {
            return null;
        }

        /// <summary>
        /// The base returns null; subclasses compute where plate i of a segment is placed.
        /// </summary>
        public virtual Curve GetInsertCurve(BottomProfileSegment bottomSegment, int i,
            FamilySymbolAndDimensionData framingSymbol)
        {
            return null;
        }

        /// <summary>
        /// The base gives default extend settings for every plate.
        /// </summary>
        public virtual ExtendEndsData GetExtendSettings(int plateNumber)
        {
            return new ExtendEndsData();
        }
    }
}
