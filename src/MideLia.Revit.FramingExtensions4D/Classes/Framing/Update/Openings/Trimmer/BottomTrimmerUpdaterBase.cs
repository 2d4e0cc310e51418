/*
 * Provides shared machinery for bottom trimmer updaters. The constructor caches the frame, host,
 * level and document from a WallFramingManager. GetBottomTrimmerInsertCurve works out the line a
 * trimmer runs on between the bottom plates and a sill. CreateUpdate reuses, creates or deletes
 * the beam in one slot of a segment and then calls UpdateParameters to rotate and parameterize it.
 * Derived classes compute the line first and pass the same slot index to CreateUpdate; the
 * OpeningUpdater overlay manager is asked before placing and is told about each beam kept.
 * CreateUpdate and UpdateParameters swallow their exceptions.
 */
using System.Linq;
using MideLia.Common;
using MideLia.Geometry;
using MideLia.ElementUtils;
using MideLia.ElementUtils.StorageClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using MideLia.Revit.FramingExtensions4D.Classes.Intersect;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Trimmer
{
    public class BottomTrimmerUpdaterBase
    {
        public BottomTrimmerUpdaterBase(WallFramingManager frameManager,
                                        IProfileIntersectionProvider intersectManager, string openingUid,
                                        SharedSegmentAndSill sill)
        {
            _frameManager = frameManager;
            _frameHost = frameManager.FrameHost;
            _frame = frameManager.Frame;
            _level = frameManager.FrameHostLevel;
            // The document comes from the host element, so lookups and edits happen in the host's
            // document.
            _doc = frameManager.FrameHost.Document;
            _intersectManager = intersectManager;
            _openingUid = openingUid;
            _sill = sill;
        }

        /// <summary>
        /// Works on slot totalCounter of the segment's beam list, which must exist. A locked beam,
        /// or a cut length below the minimal distance for bottom trimmers, leaves the slot
        /// untouched and unregistered. Otherwise the overlay manager decides. If it accepts the
        /// line, the existing beam is moved and retyped, or a new beam is created and stored in the
        /// slot, and its parameters are then set. If it refuses, the existing beam is deleted.
        /// </summary>
        protected void CreateUpdate(VerticalFrameSegment segment,
                                    int totalCounter, Curve insertCurve,
                                    CustomJoinItemAnalyzed item, 
                                    double elementCutLength)
        {
            try
            {
                var existingBeam = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter].GetBeam(_doc);

                var minLength = _frame.CommonWallFrameInfo.ToolsSettings.GetMinimalDistanceWithDeleteSetting(StudType.BottomTrimmerStud);
                var cutLengthTooLow = elementCutLength < minLength;

                if (!existingBeam.IsBeamLocked() && !cutLengthTooLow)
                {
                    if (OpeningUpdater.OverlayManagerSingelton.CanAddElement(insertCurve, item.Symbol.Symbol, null,
                                                              StudType.BottomTrimmerStud, _openingUid, _frame.Get180()))
                    {
                        var disableJoins = _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value;

                        if (existingBeam != null)
                        {
                            existingBeam.AssignLocationCurve(insertCurve, item.Symbol.Symbol,
                                                             segment.ProfileCurve.FramingBeamsMngr, disableJoins);
                        }
                        else
                        {
                            existingBeam = BeamCreator.CreateBeam(_frame.GetCreateBeamData(), _frameHost.UniqueId, _doc, item.Symbol.Symbol,
                                _level, insertCurve, disableJoins,
                                false, _openingUid, false);

                            // The new FramingBeam is built from the new beam and the slot's
                            // previous entry, and replaces that entry in place.
                            segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter] = new FramingBeam(existingBeam, segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter], "");
                        }

                        UpdateParameters(segment, existingBeam, totalCounter, item);
                    }
                    else
                    {
                        // A refused line removes the existing beam; clearing the variable keeps it
                        // from being registered or marked below.
                        DocumentUtils.DeleteElement(existingBeam);
                        existingBeam = null;
                    }

                    if (existingBeam != null)
                    {
                        OpeningUpdater.OverlayManagerSingelton.Add(existingBeam, StudType.BottomTrimmerStud,
                                                    _openingUid, segment.TMP_TAG);

                        // A kept beam that passed the delete minimum is still marked out when its
                        // cut length is below this second setting.
                        if (elementCutLength < _frame.CommonWallFrameInfo.ToolsSettings.MinimalBottomTrimmerCutLength)
                        {
                            OpeningUpdater.OverlayManagerSingelton.AddElementToMarkOut(existingBeam);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sets the common parameters first, then the rotation. With Rotate90, the beam is rotated
        /// using the negated frame normal for walls, or the frame normal itself otherwise, and
        /// rotateBy180 stays false. Without it, the right-side rotate type decides, and reports
        /// whether it turned the beam by 180. That flag drives the slope sign in SetRoofSlope and
        /// is stored on the slot as setTopBottomSlopeWithMinusSign.
        /// </summary>
        protected void UpdateParameters(VerticalFrameSegment segment, Element beam, int totalCounter, CustomJoinItemAnalyzed item)
        {
            try
            {
                if (beam != null)
                {
                    BeamCreator.SetCenterAndOtherCommonParameters(beam, _frame.GetCreateBeamData(), false);

                    var rotateBy180 = false;

                    if (item.Item.JoinItemDefinition.Rotate90)
                    {
                        var normal = _frameManager.Frame.CommonWallFrameInfo.FrameV.Normal.Negate();

                        if (GLOBAL_STATE.IsWall())
                        {
                            UtilsWallPlus.RotateBeamY(_frame.Get180(), null, beam,
                                     item.Item.JoinItemDefinition.Rotate180, normal);
                        }
                        else
                        {
                            CommonTypeInfoBase.RotateBeamRevit(_frame.GetCreateBeamData(), beam as FamilyInstance, normal.Negate(),
                                item.Item.JoinItemDefinition.Rotate180);
                        }
                    }
                    else
                    {
                        rotateBy180 = CommonTypeInfoBase.RotateByRightSideRotateType(_frame, beam as FamilyInstance, segment.Side, item.Item.JoinItemDefinition.Rotate180);
                    }

                    beam.SetRowParameter(item);

                    beam.SetRotatedParametersSpecialCase180(item);

                    BeamCreator.SetRoofSlope(beam, segment, _frame, ExtendEndsData.GetDefault(), true, true, null, null, rotateBy180,
                                             false, true);

                    OpeningUpdater.SetTopSlopeAndFlangeForBottomOpening(_sill, beam,
                        segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter], _frame);

                    segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter].SetSetting("setTopBottomSlopeWithMinusSign", rotateBy180);

                    if (_frame.CommonWallFrameInfo.ToolsSettings.WriteLeftRightToRightSideRotateType)
                    {
                        VerticalFrameSegment.SetSideParameterToBeam(beam, segment.Side);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The line of a bottom trimmer through the given start: from the top of the bottom plates
        /// straight below (their profile line raised by the plates' height; the frame's profile
        /// when no plate is met) up to the underside of the sill's
        /// members, or to what the sill frame or the bottom cripples give there. point is the
        /// bottom plate member met, topOffsetParam gets that member's width. Without a sill line
        /// the given end is kept.
        /// </summary>
        protected Curve GetBottomTrimmerInsertCurve(VerticalFrameSegment segment, SharedSegmentAndSill sill, string openingUid,
                                                    XYZ insertCurveEnd, XYZ frameBottomToTop, int totalCounter, XYZ insertCurveStart,
                                                    out PointAndElement point, ref double topOffsetParam)
        {
            point = null;
            XYZ end = insertCurveEnd;
            // The sill line is cloned, so the returned line itself is not changed, and made
            // unbounded, so a vertical line through the start meets it even past its ends.
            Line sillLine = CustomSillFramer.GetSillLine(sill)?.Clone() as Line;
            sillLine?.MakeUnbound();
            XYZ onSill = sillLine == null ? null : IntersectVertical(sillLine, insertCurveStart, frameBottomToTop);
            if (onSill != null)
            {
                // The end is lowered from the sill line, along the frame's up direction, by the
                // sill's top offset for bottom trimmers.
                end = onSill - frameBottomToTop * sill.GetTopOffsetForBottomTrimmer(0, out double _);
            }

            FrameOpening fOpening = null;
            if (sill?.Sill != null)
            {
                // The opening is matched by reference on its sill; fOpening stays null when none
                // matches or the sill is missing.
                fOpening = _frame.FrameOpenings?.FirstOrDefault(x => x?.OpeningSill == sill.Sill);
            }

            var framingBeam = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter];
            end = OpeningUpdater.GetEndIntersectionWithSillFrameIfNeeded(_doc, fOpening, end, _frame.CommonWallFrameInfo.FrameV,
                framingBeam, sill, openingUid, _frame).Point;

            XYZ bottom = null;
            double best = double.MaxValue;
            // Picks the nearest bottom plate strictly below the end, measured along up. With the
            // end at height 3 and plates met at 0 and 1, the distances are 3 and 2, so the plate
            // at 1 wins and bottom becomes 1 plus the plate height. Plates at or above the end are
            // skipped.
            foreach (var plate in _frame.GetBottomPlateSegments())
            {
                Curve curve = plate?.ProfileCurve?.GetCurve();
                XYZ hit = curve == null ? null : IntersectVertical(curve, end, frameBottomToTop);
                double distance = hit == null ? 0 : (end - hit).DotProduct(frameBottomToTop);
                if (hit != null && distance > 0 && distance < best)
                {
                    best = distance;
                    bottom = hit + frameBottomToTop * _frame.GetBottom_Plate_h();
                    Element plateBeam = plate.ProfileCurve.GetAllBeams(_doc).FirstOrDefault();
                    point = new PointAndElement(hit, plateBeam);
                    // The width comes from the plate's first beam, or from the profile when the
                    // plate has no beam.
                    topOffsetParam = plateBeam != null ? plateBeam.GetB() : plate.ProfileCurve.GetB();
                }
            }

            if (bottom == null)
            {
                // With no plate below, the intersection provider casts downward from the end;
                // point then stays null, and topOffsetParam keeps the caller's value.
                _intersectManager?.ProvideIntersection(_doc, end, frameBottomToTop.Negate(), out XYZ _, out bottom);
            }

            // A missing bottom, or one not below the end, falls back to the given start and end.
            if (bottom == null || (end - bottom).DotProduct(frameBottomToTop) <= 0)
            {
                return LineUtils.NewLineBound(insertCurveStart, insertCurveEnd);
            }

            return LineUtils.NewLineBound(bottom, end);
        }

        /// <summary>
        /// Returns the first point where the curve meets the unbounded line through point along up,
        /// or null when there is none or the call throws.
        /// </summary>
        private static XYZ IntersectVertical(Curve curve, XYZ point, XYZ up)
        {
            try
            {
                return curve.GetIntersectPointsReal(LineUtils.NewLineUnbound(point, up))?.FirstOrDefault();
            }
            catch
            {
                return null;
            }
        }

        protected readonly WallFramingManager _frameManager;
        protected readonly FramingHost _frameHost;
        protected readonly TotalFrame _frame;
        protected readonly Level _level;
        protected readonly Document _doc;
        protected readonly IProfileIntersectionProvider _intersectManager;
        protected readonly string _openingUid;
        protected readonly SharedSegmentAndSill _sill;
    }
}
