/*
 * Frames the bottom cripple studs under an opening's sill, one stud member per item of the frame's
 * stud block at each cripple position. CreateUpdateBottomCrippleStuds finds the sill line, applies
 * the alignment settings and asks the cripple manager for placement data. It then hands off to
 * CreateUpdateBottomCrippleBySide, which stores the sill line in _sillLine and syncs the manager's
 * segments, passing this updater in as the segment calculator. Calculate turns each position into
 * a line that runs from the plate below up to the sill. For each unlocked segment, every block
 * item is then placed, either by reusing and moving its existing beam or by creating a new one,
 * and is registered with the shared overlay manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.ElementUtils.StorageClasses;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Allign;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using MideLia.Revit.FramingExtensions4D.Classes.Intersect;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Frame;
using FramingBeam = MideLia.Revit.FramingExtensions4D.Classes.DataClasses.FramingBeam;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Bottom
{
    /// <summary>
    /// Frames the bottom cripples of an opening (or of a joined opening's sill): studs from the
    /// bottom plates up to the underside of the sill's members, at the placement positions along
    /// the sill line (or at the given vertical segments when they are aligned with other studs),
    /// one member per item of the frame's stud block.
    /// </summary>
    public class BottomCrippleUpdaterCustom : IBottomCrippleUpdater, ICrippleSegmentsCalculator
    {
        /// <summary>
        /// Used in GetInsertLine so that a bottom plate whose intersection lies at the top point,
        /// or above it, is never chosen.
        /// </summary>
        private const double Tolerance = 1e-6;

        private readonly WallFramingManager _frameManager;
        private readonly TotalFrame _frame;
        private readonly Document _doc;
        private readonly FrameOpening _fOpening;
        private readonly IProfileIntersectionProvider _intersectManager;
        private readonly SharedSegmentAndSill _openingSill;
        private readonly CrippleStudManager _crippleStudManager;
        private readonly string _openingUid;
        private readonly double _bottomOffset;
        private readonly bool _useVerticalSegments;
        private readonly List<VerticalFrameSegment> _verticalSegments;
        private readonly CustomConnectionBase _block;
        /// <summary>
        /// Set only by CreateUpdateBottomCrippleBySide; until then Calculate returns an empty list.
        /// </summary>
        private Line _sillLine;

        public BottomCrippleUpdaterCustom(WallFramingManager frameManager, FrameOpening fOpening, IProfileIntersectionProvider intersectManager,
            SharedSegmentAndSill openingSill, CrippleStudManager crippleStudManager, string openingUid, double bottomOffset,
            bool useVerticalSegments, List<VerticalFrameSegment> verticalSegments, SerializedTypeByDepth customType)
        {
            _frameManager = frameManager;
            _frame = frameManager.Frame;
            _doc = frameManager.FrameHost.Document;
            _fOpening = fOpening;
            _intersectManager = intersectManager;
            _openingSill = openingSill;
            _crippleStudManager = crippleStudManager;
            _openingUid = openingUid;
            _bottomOffset = bottomOffset;
            _useVerticalSegments = useVerticalSegments;
            _verticalSegments = verticalSegments;
            // The frame's default vertical stud block, shared with other studs unless it is cloned
            // below.
            _block = _frame.DefaultFrameInfo.DefaultVerticalStudsInfo.Block;
            // The custom type is applied only when it resolves to a symbol for the current layer
            // width; otherwise the default block is used unchanged.
            if (customType != null && customType.GetSymbol(_doc, _frame.GetCurrentLayerWidth()) != null)
            {
                // The shared default block is cloned, so other studs keep their types.
                _block = MideLia.Utilities.SerializationUtils.Serializer.CloneObjectByXmlSerialization(_block);
                foreach (var item in _block.Definition.Items)
                {
                    item.TypeDefinition = new SerializedTypeByDepth(customType);
                }
            }
        }

        public void CreateUpdateBottomCrippleStuds(bool headerFrameExists)
        {
            try
            {
                // Without a cripple manager there is nothing to frame, and nothing is deleted
                // either.
                if (_crippleStudManager == null)
                {
                    return;
                }

                Line sillLine = CustomSillFramer.GetSillLine(_openingSill);
                // With no sill line, the cripples this manager already holds are removed instead
                // of being updated.
                if (sillLine == null)
                {
                    FrameDeleter.Delete(_crippleStudManager, _doc);
                    return;
                }

                var tools = _frame.CommonWallFrameInfo.ToolsSettings;
                // When auto-alignment with studs is on, the spacing type is left as it is. When it
                // is off, the cripples are either aligned to the nearest left stud, or an
                // OffsetFromStart spacing is switched to Centered.
                if (!tools.AutoAllignCripplesWithStuds.Value)
                {
                    if (tools.AutoAllignCriplesWithNearestLeftStud)
                    {
                        new OpeningCripplesFreeAlligner(_frame, _doc).Allign(_crippleStudManager, _fOpening);
                    }
                    else if (_crippleStudManager.SpacingType == CrippleSpacingType.OffsetFromStart)
                    {
                        _crippleStudManager.SpacingType = CrippleSpacingType.Centered;
                    }
                }

                // Positions are computed over the sill line's length and are measured from its
                // left end (see GetPointsOnSill).
                var placementData = _crippleStudManager.GetCripplePlacementData(sillLine.Length, _frame, _doc, _fOpening, true);
                CreateUpdateBottomCrippleBySide(placementData, sillLine);
            }
            catch
            {
            }
        }

        public void CreateUpdateBottomCrippleBySide(CripplePlacementData placementData, Line sillLine, bool updatingJoinedOpening = false)
        {
            // Must be assigned before Sync below, because Calculate reads it and yields no
            // segments while it is null.
            _sillLine = sillLine;
            new CrippleSegmentSyncWithNeeded(_crippleStudManager, this, _doc).Sync(placementData);
            _crippleStudManager.Length = placementData.Length;
            // The bottom-most sill beam is the element every cripple's top end is recorded as
            // joining to.
            var joinsToTop = _openingSill.Sill.GetMostBottomSillBeam(_doc, true);

            foreach (VerticalFrameSegment segment in _crippleStudManager.LeftStuds.Segments)
            {
                // A segment that has any locked beam is skipped as a whole, so none of its beams
                // are moved, created or removed.
                if (segment?.ProfileCurve == null || segment.ProfileCurve.IsAnyBeamLocked(_doc))
                {
                    continue;
                }

                Line line = segment.ProfileCurve.GetLine();
                // Resizes the segment's beam list to the block's total beam count; the loop below
                // indexes that list by item order.
                UtilsWallPlus.RemoveAddSegmentFramingBeams(segment.ProfileCurve, _block.Definition.GetTotalBeamCount(), _doc);
                // Lays the block out at the origin along the frame's left-to-right direction,
                // giving each item a symbol and its offset from the segment line.
                var items = new CustomJoinAnalyzer(_block, _frame.GetCurrentLayerWidth(), _doc)
                    .AnalyzeT(XYZ.Zero, _frame.CommonWallFrameInfo.FrameV.LeftToRight, _frame.CommonWallFrameInfo.FrameV.Normal, _frame.CommonWallFrameInfo.FrameV.Normal);
                // atIndex is advanced before the skip checks, so a skipped item still uses up its
                // slot and the later items stay matched to their beams.
                int atIndex = 0;
                foreach (var item in items)
                {
                    var fBeam = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[atIndex];
                    var existingBeam = fBeam.GetBeam(_doc) as FamilyInstance;
                    atIndex++;
                    if (DeleteStudService.DeleteStudIfHasDeleteSetting(fBeam, _doc, segment.ProfileCurve, true) || BeamCreator.IsBeamLocked(existingBeam))
                    {
                        continue;
                    }

                    // The two offsets together move the segment's base line onto this item's place
                    // within the block.
                    XYZ translation = item.TranslationFromZeroXAxis + item.TranslationFromXAxisToYAxis;
                    Line insertLine = MoveStudService.MoveStudLineIfHasSettings((Line)line.CreateTransformed(Transform.CreateTranslation(translation)),
                        fBeam, _frame.CommonWallFrameInfo.FrameV.LeftToRight);
                    // The line runs from the bottom to the top (see GetInsertLine), so end point 1
                    // is where the stud meets the sill.
                    var topIntersect = new PointAndElement(insertLine.GetEndPoint(1), joinsToTop);
                    // A line whose direction is no longer straight up (for example after a move
                    // setting), or one the overlay manager rejects, has its slot's beam removed.
                    if (!IsAllowedToPlace(insertLine, item.Symbol.Symbol, topIntersect))
                    {
                        fBeam.RemoveAll(_doc);
                        continue;
                    }

                    // An existing beam is moved and retyped in place. Otherwise a beam is created,
                    // and its slot is replaced by a FramingBeam that wraps the new element
                    // together with the old slot's data.
                    if (existingBeam != null)
                    {
                        UtilsWallPlus.AssignLocationCurve(existingBeam, insertLine, item.Symbol.Symbol, segment.ProfileCurve.FramingBeamsMngr,
                            _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value);
                    }
                    else
                    {
                        existingBeam = BeamCreator.CreateBeam(_frame.GetCreateBeamData(), _frameManager.FrameHost.UniqueId, _doc, item.Symbol.Symbol,
                            _frameManager.FrameHostLevel, insertLine, _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value, false, _openingUid);
                        segment.ProfileCurve.FramingBeamsMngr.FramingBeams[atIndex - 1] = new FramingBeam(existingBeam, fBeam);
                    }

                    // Creation may give no element; that item is then left without parameters or
                    // overlay registration.
                    if (existingBeam == null)
                    {
                        continue;
                    }

                    // Read back from the list because the slot may have just been replaced by the
                    // new FramingBeam.
                    var framingBeam = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[atIndex - 1];
                    framingBeam.JoinstoOnEnd = topIntersect;
                    // BottomUID was set by Calculate from the plate found under the stud.
                    ProfileSegment bottomPlate = _frame.SearchBottomProfileSegment(segment.BottomUID);
                    StudCreatorUpdaterBase.UpdateParameters(_frameManager, existingBeam, item, segment, null, bottomPlate, framingBeam, false);
                    OpeningUpdater.SetTopSlopeAndFlangeForBottomOpening(_openingSill, existingBeam, framingBeam, _frame);
                    // Registers the beam so that later CanAddElement checks, both here and for
                    // other studs, take it into account.
                    OpeningUpdater.OverlayManagerSingelton.Add(existingBeam, StudType.BottomCripleStud, _openingUid, segment.TMP_TAG);
                }

                // Runs once per segment, after all its items have been handled.
                CustomJoinUpdaterUtils.SetBuildInPlaceParameter(segment, _doc, _block);
            }
        }

        /// <summary>
        /// One segment per position along the sill line (from its left end), or per given vertical
        /// segment standing under the sill: from the bottom plate up to the sill's members.
        /// </summary>
        public List<VerticalFrameSegment> Calculate(CripplePlacementData placementData)
        {
            var result = new List<VerticalFrameSegment>();
            if (_sillLine == null)
            {
                return result;
            }

            foreach (XYZ point in GetPointsOnSill(placementData))
            {
                Line line = GetInsertLine(point, out string bottomUid);
                if (line == null)
                {
                    continue;
                }

                // The index is result.Count, so indices stay consecutive even when some points
                // give no line. A missing sill segment or plate uid becomes an empty string.
                result.Add(new VerticalFrameSegment(line, result.Count, FrameSide.Left)
                {
                    TopUID = _openingSill.Sill.BottomSegment?.UID ?? "",
                    BottomUID = bottomUid ?? ""
                });
            }

            return result;
        }

        /// <summary>
        /// Yields the points on the sill line where cripples stand, either projected from the given
        /// vertical segments or taken from the placement positions.
        /// </summary>
        private IEnumerable<XYZ> GetPointsOnSill(CripplePlacementData placementData)
        {
            XYZ up = _frame.CommonWallFrameInfo.FrameV.BottomToTop;
            if (_useVerticalSegments && _verticalSegments != null)
            {
                foreach (var segment in _verticalSegments)
                {
                    XYZ start = segment?.ProfileCurve?.GetStartPoint();
                    // Each given segment's start point is projected straight up or down onto the
                    // sill line; segments with no curve, or with no hit on the line, give no
                    // point.
                    XYZ onSill = start == null ? null : IntersectVertical(_sillLine, start, up);
                    if (onSill != null)
                    {
                        yield return onSill;
                    }
                }

                // In vertical-segment mode the placement positions are ignored completely.
                yield break;
            }

            XYZ start0 = _sillLine.GetEndPoint(0);
            XYZ end0 = _sillLine.GetEndPoint(1);
            // Orders the ends left to right. For example, a sill running from x=4 to x=0 is
            // swapped so that it starts at x=0, and a position of 1.5 then lands at x=1.5.
            if ((end0 - start0).DotProduct(_frame.CommonWallFrameInfo.FrameV.LeftToRight) < 0)
            {
                XYZ swap = start0;
                start0 = end0;
                end0 = swap;
            }

            XYZ direction = (end0 - start0).Normalize();
            // Null placement data yields no points.
            foreach (double position in placementData?.Positions ?? new List<double>())
            {
                yield return start0 + direction * position;
            }
        }

        /// <summary>
        /// Below the sill's members (the sill line lowered by what the sill passes through and the
        /// opening's bottom offset) down to the top of the bottom plates straight below (their
        /// profile line raised by the plates' height), or to the frame's profile when no plate is
        /// met. Null when there is no room for a stud.
        /// </summary>
        private Line GetInsertLine(XYZ pointOnSill, out string bottomUid)
        {
            bottomUid = null;
            XYZ up = _frame.CommonWallFrameInfo.FrameV.BottomToTop;
            // The depth of the sill's members plus the bottom offset, measured down from the sill
            // line.
            double sillDepth = _openingSill.GetTopOffsetForBottomTrimmer(_bottomOffset, out double _);
            XYZ top = pointOnSill - up * sillDepth;

            XYZ bottom = null;
            double best = double.MaxValue;
            foreach (var plate in _frame.GetBottomPlateSegments())
            {
                Curve curve = plate?.ProfileCurve?.GetCurve();
                XYZ hit = curve == null ? null : IntersectVertical(curve, top, up);
                if (hit == null)
                {
                    continue;
                }

                // Height of the top point above the plate hit. Hits at or above the top give a
                // distance of zero or less and are ignored. For example, with the top at z=3 and
                // plates hit at z=0 and z=1, the distances are 3 and 2, so the plate at z=1 is
                // chosen.
                double distance = (top - hit).DotProduct(up);
                if (distance > Tolerance && distance < best)
                {
                    best = distance;
                    // The stud starts on top of the plate, which is the hit point raised by the
                    // plate height.
                    bottom = hit + up * _frame.GetBottom_Plate_h();
                    bottomUid = plate.UID;
                }
            }

            if (bottom == null)
            {
                // The fallback looks straight down from the top point for the frame's profile;
                // with no provider, bottom stays null.
                _intersectManager?.ProvideIntersection(_doc, top, up.Negate(), out XYZ _, out bottom);
            }

            // A stud that is not longer than the minimal distance set for bottom cripples is
            // dropped.
            if (bottom == null || (top - bottom).DotProduct(up) <= _frame.CommonWallFrameInfo.ToolsSettings.GetMinimalDistanceWithDeleteSetting(StudType.BottomCripleStud))
            {
                return null;
            }

            // Bounded from the bottom to the top, so the line's direction points up, as
            // IsAllowedToPlace requires.
            return LineUtils.NewLineBound(bottom, top);
        }

        private bool IsAllowedToPlace(Line insertLine, FamilySymbol symbol, PointAndElement topIntersect)
        {
            return insertLine.Direction.IsAlmostEqualTo(_frame.CommonWallFrameInfo.FrameV.BottomToTop) &&
                   OpeningUpdater.OverlayManagerSingelton.CanAddElement(insertLine, symbol, topIntersect, StudType.BottomCripleStud, _openingUid, _frame.Get180());
        }

        /// <summary>
        /// Returns the first point where the curve meets an unbounded line through the point along
        /// up. Null when there is no such point or when the intersection call throws.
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
    }
}
