/*
 * Builds a curve model of one framed wall from a TotalFrame, for the nogging placement that reads
 * it later. It collects plate and side segments, vertical segments (studs, kings, trimmers,
 * cripples, T-junction beams and virtual opening bounds) and horizontal segments (noggings,
 * headers and sills). It also fills lists of oriented boxes that protect cripple zones and
 * openings or mark where noggings are allowed. The constructor stores the settings, builds bottom
 * and top profile updaters and runs Init. Init fills the plates and sides first, then takes the
 * horizontal path for vertical-nogging stud types and the vertical path for every other type.
 * Plates must come first, because opening bounds are trimmed against them through
 * TryToLethneTheeseToTopBottom; most steps catch their own exceptions, and Init catches the rest.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes
{
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using System.Windows;
    using MideLia.GeometryAnalyzer.ValueObjects;
    using MideLia.ElementUtils;
    using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
    using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using MideLia.CollectionExtensions;
    using MideLia.CompoundStructureExtensions;
    using MideLia.Revit.Extentions.Calculate.Intersections;
    using MideLia.Geometry;
    using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
    using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
    using MideLia.Revit.FramingExtensions4D.Classes.Framing;
    using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging;
    using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates;
    using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
    using MideLia.Revit.FramingExtensions4D.Classes.Profile;
    using MideLia.Revit.FramingExtensions4D.Classes.Split;
    using MideLia.Revit.FramingExtensions4D.Frame;
    using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.External;
    using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
    using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
    using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Window;
    using MideLia.Revit.FramingExtensions4D.Classes.Joins;
    using MideLia.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
    using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
    using MideLia.Revit.FramingExtensions4D.Classes.Settings;
    using MideLia.Revit.FramingExtensions4D.Classes.Mark;
    using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
    using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update;
    using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
    using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
    using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock.RawForCut;
    using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.TrimmerStudManagers;

    /// <summary>
    /// One instance describes one frame for one set of nogging settings, and the constructor does
    /// all the filling, so there is no separate build call. Outter, VerticalSegments, the three box
    /// lists, _noggingInfo and the flags are public and writable. GetCalculated passes Outter and
    /// ApplyBridging on as they stand when it is called; the box lists are never passed through it
    /// and are read from the instance directly.
    /// </summary>
    public class FrameAsCurveModel
    {
        /// <summary>
        /// The source frame for every step. It is also written to: FillTopBottomAndSide can replace
        /// its BottomProfileNodes and TopProfileNodes with the needed profile model's nodes. Side,
        /// stud and ridge segments taken from it also have their tag fields overwritten, because
        /// the segments themselves go into Outter, not new ones.
        /// </summary>
        private readonly TotalFrame _frame;
        /// <summary>
        /// The document used to resolve segment beams through GetAllBeams, to look up frame-end
        /// beams by unique ID in the bridging path, and to read opening categories for the category
        /// limits.
        /// </summary>
        private readonly Document _doc;
        /// <summary>
        /// Backing field of Outter. It stays null until Init reaches the line that creates the
        /// profile. If reading the start-to-end direction or the stud symbol throws first, Init's
        /// catch leaves it null, and GetCalculated then passes null on.
        /// </summary>
        private OutterProfile _outter;
        //
        // Summary:
        //     OutterProfile of the frame in curves
        public OutterProfile Outter
        {
            // HorizontalsAndOpenings holds (segment, opening UID) pairs, with a null UID for
            // sources that are not openings. VerticalsAndOpenings holds (segment, opening UID,
            // join UID) triples, and the join UID is set only for segments that come from joined
            // openings.
            get
            {
                return _outter;
            }
            set
            {
                _outter = value;
            }
        }
        /// <summary>
        /// Kept only to pass on to CalculatedOutterProfile. The curve building in this class reads
        /// the frame manager's DatumPlane instead.
        /// </summary>
        private readonly FrameDatumPlane _profilePlane;
        /// <summary>
        /// Set at the start of Init from the frame's StartToEndDirection. Every side offset, box
        /// width and T-junction facing test runs along it. Moves against it go toward the frame
        /// start, which is where left bounds move, and moves along it go toward the end, where
        /// right bounds move.
        /// </summary>
        private XYZ _frameStartToEndDir;
        /// <summary>
        /// Fixed in the constructor from the frame manager's datum plane. The T-junction virtual
        /// lines and the joined-opening cripple strips use this field, while the opening bound
        /// methods read the same datum plane direction again into a local.
        /// </summary>
        private readonly XYZ _frameBottomToTopDirection;
        /// <summary>
        /// A constructor flag. In the single-opening path it suppresses emitting virtual bounds and
        /// also turns on placing them at the innermost king. In the joined path it seeds the
        /// snapping flag and is read again at the end to decide whether bounds are emitted.
        /// </summary>
        private bool dontAddVirtualSegmentWhenOpeningHasNoKingOrTrimmers;
        /// <summary>
        /// The settings that drive the whole model. StudsType picks the horizontal or vertical path
        /// in Init, Limits decides which boxes are made, and the two cross-cripple flags decide
        /// whether cripple zones get protection boxes. The nogging filter built in Init compares
        /// this object by reference with each manager's settings.
        /// </summary>
        public NoggingInfo _noggingInfo;
        /// <summary>
        /// Stored for GetCalculated only. Init and the fill methods use the applyBridging argument
        /// that the constructor passes on, which holds the same value.
        /// </summary>
        public bool ApplyBridging;

        List<CurveAndVerticalSegment> _verticalSegments = new List<CurveAndVerticalSegment>();

        /// <summary>
        /// Applied to each vertical support stud, but only when AddSupportStuds is set. The default
        /// lambda accepts every item, and the constructor replaces it only when it receives a
        /// non-null filter.
        /// </summary>
        public Predicate<AdditionalVerticalAdditionalStudCreateData> AdditionalSupportFilter = x => true;

        public List<CurveAndVerticalSegment> VerticalSegments
        {
            get
            {
                return _verticalSegments;
            }
            set
            {
                _verticalSegments = value;
            }
        }

        /// <summary>
        /// Boxes where top cripples must not be crossed. They are rectangles between a single
        /// opening's virtual bounds, and 50-high strips along joined-opening cripples. Both kinds
        /// are added only when the matching CrossDiagonalCrippleStuds or CrossVerticalCrippleStuds
        /// flag is off.
        /// </summary>
        public List<OrientedXYZBox> ProtectionBoxesCripples = new List<OrientedXYZBox>();

        /// <summary>
        /// When true, AddOpeningVerticals adds each king stud as its own vertical that carries only
        /// that stud's beam. When false, the king segment is added whole, and only if it has any
        /// beams.
        /// </summary>
        readonly bool includeAllKingStuds;
        /// <summary>
        /// Passed to TotalFrameUtils.AddSeparateSegments for top cripple and cripple ridge segments
        /// only. Bottom cripples and trimmers are added without it.
        /// </summary>
        readonly bool allowDiagonalCriples;

        /// <summary>
        /// Boxes where noggings may not be placed. They come from SkipOpenings limit boxes, middle
        /// boxes between joined openings, T-junction layer-gap boxes, and cripple boxes when the
        /// virtual bounds are placed on the innermost king.
        /// </summary>
        public List<OrientedXYZBox> ProtectionBoxesOpenings = new List<OrientedXYZBox>();

        /// <summary>
        /// Boxes where noggings are allowed under OnlyOpenings or a category limit. When an opening
        /// fails its category or width check, or the frame has no openings under an opening-only
        /// limit, the degenerate box from AddInvalidAllowedBox is added, so the list holds at least
        /// that box in those cases.
        /// </summary>
        public List<OrientedXYZBox> AllowedBoxes = new List<OrientedXYZBox>();
        /// <summary>
        /// Supplies the datum plane directions, the stud symbol and the frame host. It also
        /// supplies the needed top and bottom profile models that are used when the frame has no
        /// plates of its own.
        /// </summary>
        readonly WallFramingManager _frameManager;
        /// <summary>
        /// Gates the support-stud source in FillVerticalStudsRidgesAndAdditionalVertical. The
        /// constructor sets it from its own argument, which defaults to false.
        /// </summary>
        public bool AddSupportStuds;
        /// <summary>
        /// Read by AddTJoin. When true, each T-junction beam gets its own single-beam manager even
        /// without a layer gap. The constructor argument defaults to true.
        /// </summary>
        public bool ADD_SEPARATE_T_BEAMS;
        /// <summary>
        /// Used only on the vertical-nogging path of Init. Additional horizontals are appended
        /// before noggings, and opening headers and sills follow both, so the order of
        /// Outter.HorizontalsAndOpenings follows these calls.
        /// </summary>
        private void FillHorizontalNoggingsAndAditionalHorizontal(
            bool applyBridging,
            Predicate<AdditionalElementCreateData> additionalHorizontalElementFilter,
            Func<List<NoggingsManager>, List<NoggingsManager>> filterNoggingManagers = null,
            Func<Curve, AdditionalElementCreateData, Curve> transformAdditionalSplitCrossedStudsCurve = null)
        {
            // Horizontal noggings and additional horizontals take part only without bridging.
            if (!applyBridging)
            {
                this.FillHorizontalAdditional(additionalHorizontalElementFilter, transformAdditionalSplitCrossedStudsCurve);
                this.FillHorizontalNoggings(filterNoggingManagers);
            }
        }

        /// <summary>
        /// Turns every placed beam of each accepted additional horizontal element into its own
        /// segment, built from the beam's location curve. All beams of one element take that
        /// element's beam manager. A null filter accepts everything and a null transform returns
        /// the curve unchanged, so callers may pass either as null. An exception in one element
        /// skips that element's remaining beams, and the other elements still run.
        /// </summary>
        private void FillHorizontalAdditional(Predicate<AdditionalElementCreateData> additionalHorizontalElementFilter, Func<Curve, AdditionalElementCreateData, Curve> transformAdditionalSplitCrossedStudsCurve)
        {

            try
            {
                if (additionalHorizontalElementFilter == null)
                {
                    additionalHorizontalElementFilter = x => true;
                }
                if (transformAdditionalSplitCrossedStudsCurve == null)
                {
                    transformAdditionalSplitCrossedStudsCurve = (c, seg) => c;
                }
                // A missing manager or Horizontal list means there is nothing to add. The loop
                // itself walks GetAllHorizontal, not Horizontal.
                if (_frame.AdditionalElementsManager?.Horizontal != null)
                {
                    foreach (var frm in _frame.AdditionalElementsManager.GetAllHorizontal())
                    {
                        try
                        {
                            // The filter is called before the null check, so a caller's filter
                            // must accept a null item.
                            if (additionalHorizontalElementFilter(frm) && frm != null && frm.CreatedSegment != null)
                            {

                                // GetAllBeams resolves the created segment's placed beams in the
                                // document. Only those beams give curves here; the element's own
                                // profile curve is not used.
                                var additionalHorizontalBeams = frm.CreatedSegment.GetAllBeams(_doc);

                                foreach (var additionalHorBeam in additionalHorizontalBeams)
                                {

                                    var loc = additionalHorBeam.GetLocationCurveCurve();

                                    // The transform is applied only to elements that split crossed
                                    // studs vertically.
                                    if (frm.SplitCrossedStuds && frm.SplitCrossedStudsVertically)
                                    {
                                        // The transform receives the element together with the
                                        // curve, so a caller can move or shorten the curve per
                                        // element. Its result replaces the beam curve for this
                                        // segment only; the placed beam is not touched.
                                        loc = transformAdditionalSplitCrossedStudsCurve(loc, frm);
                                    }

                                    // The same VerticalFrameSegment type serves as the container
                                    // for horizontals. Each one is built with offset 0, side Left
                                    // and no family symbol.
                                    var additionalHorizontalSegment = new VerticalFrameSegment(loc, 0, FrameSide.Left, null);


                                    additionalHorizontalSegment.ProfileCurve.FramingBeamsMngr =
                                        frm.CreatedSegment.ProfileCurve.FramingBeamsMngr;


                                    // The tag priority is: vertical split or slope rotation first,
                                    // then a roof split without flanges.
                                    if (frm.SplitCrossedStuds && frm.SplitCrossedStudsVertically ||
                                        frm.SplitCrossedStuds && frm.NoggingSettings.Settings.RotateBySlope)
                                    {
                                        // && binds before ||, so SplitCrossedStuds is required in
                                        // both alternatives. NoggingSettings is read only when the
                                        // element splits crossed studs but not vertically. If that
                                        // read throws, the per-element catch drops this element's
                                        // remaining beams.
                                        additionalHorizontalSegment.TMP_TAG = GLOBAL_PARAMETERS.IsSplittingElementOnSlopedFrameSplitVertically;
                                    }
                                    else if (frm.SplitCrossedStuds && GLOBAL_STATE.IsRoof())
                                    {
                                        additionalHorizontalSegment.TMP_TAG = GLOBAL_PARAMETERS.IsSplittingElementDoNotSetFalanges;
                                    }


                                    // The opening UID is null because additional horizontals are
                                    // not tied to any opening.
                                    this.Outter.HorizontalsAndOpenings.Add(new Tuple<VerticalFrameSegment, string>(additionalHorizontalSegment, null));
                                }
                            }
                        }
                        catch
                        {
                            // ignored
                        }

                    }

                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Adds one segment for each placed beam of every nogging segment that
        /// GetAllNoggingSegments returns. Each segment takes its nogging segment's beam manager and
        /// a null opening UID. Both Init paths call this, and the non-vertical-nogging path passes
        /// a filter built in Init. One try wraps the whole loop, so any exception stops all
        /// remaining noggings.
        /// </summary>
        private void FillHorizontalNoggings(Func<List<NoggingsManager>, List<NoggingsManager>> filterNoggingManagers = null)
        {
            

            try
            {
                // The caller's filter narrows the nogging managers. With null, all non-bridging
                // nogging segments are used.
                List<HorizontalFrameSegment> nonBridgingNoggingSegments = _frame.GetAllNoggingSegments(filterNoggingManagers);

                foreach (HorizontalFrameSegment item in nonBridgingNoggingSegments)
                {
                    foreach (var frm in item.GetAllBeams(this._doc))
                    {
                        // Built from the placed beam's location curve with offset 0, side Left and
                        // no family symbol, like the additional horizontals.
                        VerticalFrameSegment nogSeg = new VerticalFrameSegment(frm.GetLocationCurveCurve(), 0, FrameSide.Left, null);
                        nogSeg.ProfileCurve.FramingBeamsMngr = item.ProfileCurve.FramingBeamsMngr;

                        Outter.HorizontalsAndOpenings.Add(new Tuple<VerticalFrameSegment, string>(nogSeg, null));
                    }

                }
            }
            catch { 
            }
        }

        /// <summary>
        /// For each opening this adds header lines, then sill lines, then placement-limit boxes.
        /// The vertical-nogging path always calls it. The other path calls it only when some
        /// opening is sloped, after AddOpeningVerticals has already run FixNoOpenings and, with
        /// joining off, AddBoxesFromOpeningForPlacementLimits for each opening. Both then run again
        /// here and append their boxes again.
        /// </summary>
        private void AddOpeningHorizontals(FamilySymbol framingSymbol)
        {
            try
            {
                var shouldUse_AddBoxesFromOpeningForPlacementLimitsJoinOpenings = _noggingInfo.Limits.IsJoinOpeningsEnabled();

                // Runs before the loop, because a frame without openings never enters it and would
                // otherwise get no box at all.
                FixNoOpenings();

                foreach (FrameOpening fOpening in _frame.FrameOpenings)
                {
                    try
                    {
                        // The header and sill helpers catch their own exceptions, so this
                        // per-opening catch mainly covers the box step. A throw there skips the
                        // boxes of this opening only.
                        this.AddHeaderHorizontals(framingSymbol, fOpening);

                        this.AddSillHorizontals(framingSymbol, fOpening);

                        this.AddBoxesFromOpeningForPlacementLimits(fOpening);
                    }
                    catch
                    {
                    }


                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// When the limits allow noggings only at openings but the frame has none, a degenerate
        /// allowed box blocks placement everywhere.
        /// </summary>
        private void FixNoOpenings()
        {
            if (!_frame.HasFrameOpenings() && NoggingPlacementLimitsUtils.AllowsOnlyOnSomeKindOfOpening(_noggingInfo.Limits.PlacementLimits))
            {
                AddInvalidAllowedBox();
            }
        }

        /// <summary>
        /// All four corners are the same point, so the box has no extent. Adding it keeps
        /// AllowedBoxes non-empty, which means "only allowed inside boxes" still holds while
        /// nothing is allowed.
        /// </summary>
        private void AddInvalidAllowedBox()
        {
            XYZ PLG = new XYZ(-100, -100, -100);
            OrientedXYZBox inAllowed = new OrientedXYZBox(PLG, PLG,
            PLG, PLG,

             XYZ.BasisY,
             XYZ.BasisX,
             false);

            // No check for an existing degenerate box is made, so each call appends one more.
            AllowedBoxes.Add(inAllowed);
        }

        /// <summary>
        /// Protection boxes between joined openings are added before the limit box, for every
        /// placement limit including NoLimits.
        /// </summary>
        private void AddBoxesFromOpeningForPlacementLimits(FrameOpening fOpening)
        {
            AddMiddleProtectionBoxes(fOpening);

            // FrameV supplies the opening's side curves with their offsets. The box normal below
            // comes from the frame host instead.
            var frameV = _frame.CommonWallFrameInfo.FrameV;

            // With NoLimits the method ends after the middle boxes, so no side curves are built
            // and no limit box is made.
            if (_noggingInfo.Limits.PlacementLimits != NoggingPlacementLimits.NoLimits)
            {
                Line leftCurve;
                Line rightCurve;

                // A joined opening is bounded by its outermost left and right openings, so a
                // single box spans the whole join.
                if (fOpening.IsJoinedOpening())
                {
                    // The outermost openings of the join supply the two sides, so the inner sides
                    // of the join play no part in this box.
                    var leftMostOopeninig = fOpening.JoinedOpening.GetMostLeftOpening();
                    var rightMostOopeninig = fOpening.JoinedOpening.GetMostRightOpening();

                    leftCurve = leftMostOopeninig.OpeningInfo.GetLeftCurveWithOpeningOffset(frameV,
                       leftMostOopeninig, true, true);

                    rightCurve = rightMostOopeninig.OpeningInfo.GetRightCurveWithOpeningOffset(frameV,
                       rightMostOopeninig, true, true);

                }
                else
                {
                    leftCurve = fOpening.OpeningInfo.GetLeftCurveWithOpeningOffset(frameV, fOpening, true, true);
                    rightCurve = fOpening.OpeningInfo.GetRightCurveWithOpeningOffset(frameV, fOpening, true, true);
                }



                // Both sides are lengthened by 50 at each end so the plate trim below finds a
                // crossing.
                leftCurve = leftCurve.LengthenLine(50, 50);
                rightCurve = rightCurve.LengthenLine(50, 50);

                // Each end that crosses a plate is moved onto the crossing, so the box spans from
                // plate to plate where crossings exist. An end that misses every plate keeps its
                // lengthened position, 50 beyond the side curve. The returned flags are not needed
                // on this path.
                TryToLethneTheeseToTopBottom(ref leftCurve, ref rightCurve);

                // The corners are end 0 and end 1 of the left side, then end 0 and end 1 of the
                // right side. The normal comes from the frame host and the second axis is the
                // start-to-end direction. The joined-bounds variant takes its normal from FrameV
                // instead.
                OrientedXYZBox inAllowed = new OrientedXYZBox(leftCurve.GetEndPoint(0), leftCurve.GetEndPoint(1),
                    rightCurve.GetEndPoint(0), rightCurve.GetEndPoint(1),

                     _frameManager.FrameHost.Fv.Normal,

                     _frameStartToEndDir,
                     false);

                // This tag is set only on this path. The joined-openings path below leaves its
                // boxes untagged.
                inAllowed.Tag = "BoxIsOpeningSideWithOffsetNoElements";

                // Under SkipOpenings the whole opening box, side offsets included, becomes a zone
                // where noggings may not be placed.
                if (_noggingInfo.Limits.PlacementLimits == NoggingPlacementLimits.SkipOpenings)
                {
                    this.ProtectionBoxesOpenings.Add(inAllowed);
                }
                else if (_noggingInfo.Limits.PlacementLimits == NoggingPlacementLimits.OnlyOpenings)
                {
                    // The size checked is the distance between the two bottom ends measured along
                    // the start-to-end direction, in other words the box width.
                    double height = PointUtils.GetDistance(leftCurve.GetEndPoint(0), rightCurve.GetEndPoint(0), _frameStartToEndDir, 0);
                    // AllowLength receives the box width measured along the start-to-end
                    // direction. Example: sides at positions 2.0 and 3.2 along that direction give
                    // 1.2, which AllowLength then accepts or rejects.
                    if (_noggingInfo.Limits.AllowLength(height))
                    {
                        this.AllowedBoxes.Add(inAllowed);
                    }
                    else
                    {
                        // A rejected size adds a degenerate allowed box, so the allowed list is
                        // not empty and nothing gets through by default.
                        AddInvalidAllowedBox();
                    }
                }

                else
                {
                    // Any limit other than NoLimits, SkipOpenings and OnlyOpenings arrives here.
                    // IsAllowedThroughOpening returns false for limits it does not handle, so such
                    // a limit always ends with the degenerate box.
                    bool allowedByCategory = false;

                    // A joined opening is allowed when any of its single openings has an allowed
                    // category. The first match stops the search.
                    if (fOpening.IsJoinedOpening())
                    {
                        // The single openings of the join are checked in order. allowedByCategory
                        // keeps the last result, which is true only when the loop broke on a
                        // match.
                        foreach (var singleOpening in fOpening.GetSingleFrameOpenings(false))
                        {
                            BuiltInCategory openingBic = singleOpening.GetOpeningCategory(_doc);
                            allowedByCategory = IsAllowedThroughOpening(openingBic);
                            if (allowedByCategory)
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        BuiltInCategory openingBic = fOpening.GetOpeningCategory(_doc);
                        allowedByCategory = IsAllowedThroughOpening(openingBic);
                    }

                    if (allowedByCategory)
                    {
                        // The width is checked only after the category passes. Either failure adds
                        // the degenerate box, and the opening box itself is dropped.
                        double height = PointUtils.GetDistance(leftCurve.GetEndPoint(0), rightCurve.GetEndPoint(0), _frameStartToEndDir, 0);
                        if (_noggingInfo.Limits.AllowLength(height))
                        {
                            this.AllowedBoxes.Add(inAllowed);
                        }
                        else
                        {
                            AddInvalidAllowedBox();
                        }

                    }
                    else
                    {
                        AddInvalidAllowedBox();
                    }


                }
            }
        }

        /// <summary>
        /// This is the joined-bounds variant. It emits the collected vertical bounds, adds middle
        /// protection boxes, and builds limit boxes from the merged opening bounds.
        /// </summary>
        private void AddBoxesFromOpeningForPlacementLimitsJoinOpenings(
            List<VerticalOpeningNoggingBounds> allVerticalOpeningBounds)
        {
            // Called once, after all openings, when joining is enabled. It receives every
            // opening's vertical bounds gathered by AddOpeningVerticals.
            try
            {
                // Adds the collected vertical bounds to Outter before any box is made. An
                // exception inside is caught there, and the boxes still follow.
                this.AddBoxesFromOpeningForPlacementLimitsJoinOpenings222(allVerticalOpeningBounds);

                // In this mode the per-opening box method is not called, so middle boxes are added
                // here for every opening in one pass. An exception in any opening ends the pass
                // and also skips the merged limit boxes below, because one try wraps the whole
                // method.
                _frame.FrameOpenings.ForEach(fOpening =>
                {
                    AddMiddleProtectionBoxes(fOpening);
                });

                var frameV = _frame.CommonWallFrameInfo.FrameV;

                // NoggingsThroughOpenings merges the openings' sides into bound pairs, and one box
                // is built for each pair.
                var allBounds =
                    new NoggingsThroughOpenings(this._noggingInfo).GetBounds(_frame.FrameOpenings, frameV);

                foreach (var bound in allBounds)
                {
                    var leftCurve = bound.Left;
                    var rightCurve = bound.Right;

                    // These bounds are not lengthened by 50 first. An end therefore moves only if
                    // the bound already crosses a plate line, and ends that stop short keep their
                    // position.
                    TryToLethneTheeseToTopBottom(ref leftCurve, ref rightCurve);


                    OrientedXYZBox inAllowed = new OrientedXYZBox(leftCurve.GetEndPoint(0), leftCurve.GetEndPoint(1),
                   rightCurve.GetEndPoint(0), rightCurve.GetEndPoint(1),

                    frameV.Normal,

                    _frameStartToEndDir,
                    false);

                    // Only SkipOpenings and OnlyOpenings add boxes here. The category-based limits
                    // add nothing on this path.
                    if (_noggingInfo.Limits.PlacementLimits == NoggingPlacementLimits.SkipOpenings)
                    {
                        this.ProtectionBoxesOpenings.Add(inAllowed);
                    }
                    else if (_noggingInfo.Limits.PlacementLimits == NoggingPlacementLimits.OnlyOpenings)
                    {
                        var leftMostPoint = leftCurve.GetEndPoint(0);
                        var rightMostPoint = rightCurve.GetEndPoint(0);

                        // This is the same width measure as on the single-opening path. Example:
                        // bound starts 0.5 apart along the start-to-end direction give 0.5 for
                        // AllowLength.
                        var width = PointUtils.GetDistance(leftMostPoint, rightMostPoint, _frameStartToEndDir, 0);

                        if (_noggingInfo.Limits.AllowLength(width))
                        {
                            this.AllowedBoxes.Add(inAllowed);
                        }
                        else
                        {
                            AddInvalidAllowedBox();
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Records which ends TryToLethneTheeseToTopBottom moved onto a plate crossing, with one
        /// flag per side and end. The single-opening bound code reads these flags so that only
        /// those ends are lengthened again before its second trim.
        /// </summary>
        private class ExtendedInfoLR
        {
            public bool LeftTopExtended;

            public bool LeftBottomExtended;

            public bool RightTopExtended;

            public bool RightBottomExtended;
        }

        /// <summary>
        /// The virtual left and right bounds of one opening, each already in the tuple shape of
        /// VerticalsAndOpenings: segment, opening UID, join UID. The join UID is null for single
        /// openings. Either side may be null, so readers check each side before adding it.
        /// </summary>
        public class VerticalOpeningNoggingBounds
        {
            public Tuple<VerticalFrameSegment, string, string> Left;
            public Tuple<VerticalFrameSegment, string, string> Right;
        }

        /// <summary>
        /// JOINED OPENINGS
        /// </summary>
        private void AddBoxesFromOpeningForPlacementLimitsJoinOpenings222(
            List<VerticalOpeningNoggingBounds> allVerticalOpeningBounds)
        {
            try
            {
                // NoggingsThroughOpeningsVertical turns the collected per-opening bounds into the
                // bounds that reach Outter. Only its result is added, and input bounds it does not
                // return are not added anywhere.
                var allBounds =
                    new NoggingsThroughOpeningsVertical(this._noggingInfo).GetBounds(allVerticalOpeningBounds, _frame.CommonWallFrameInfo.FrameV);

                foreach (var bound in allBounds)
                {
                    if (bound?.Left != null)
                    {
                        this.Outter.VerticalsAndOpenings.Add(bound.Left);
                    }

                    if (bound?.Right != null)
                    {
                        this.Outter.VerticalsAndOpenings.Add(bound.Right);
                    }
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Only joined openings get middle boxes. The real work happens in the
        /// AddMiddleProtectionBox callback.
        /// </summary>
        private void AddMiddleProtectionBoxes(FrameOpening fOpening)
        {
            try
            {
                if (fOpening.IsJoinedOpening())
                {
                    // i selects one single opening inside the join. Only the callback's side
                    // effect matters here; the returned managers are not read.
                    for (int i = 0; i < fOpening.JoinedOpening.OpeningsInJoin.Count; i++)
                    {
                        var op = fOpening.JoinedOpening;

                        // The joined-opening vertical path passes the same callback for every
                        // opening, so the same middle box can be appended again from there.
                        var leftRightTrimmerKings =
                            op.GetLeftRightTrimmersOrKingsOfSingleOpening(
                                i,
                                this.AddMiddleProtectionBox,
                                _doc, _frame);
                    }
                }
            }
            catch { 

            }
        }

        /// <summary>
        /// Each category limit matches one category: doors, windows, or any category that
        /// GlobalOpeningSettings treats as neither. Every other limit value returns false.
        /// </summary>
        private bool IsAllowedThroughOpening(BuiltInCategory openingBic)
        {


            // && binds before ||, so the last alternative groups as OnlyOpeningsCat together with
            // the non-door-window test, even without parentheses. Example: OnlyWindowsCat with a
            // door category gives false, and so does SkipOpenings with any category.
            return (_noggingInfo.Limits.PlacementLimits == NoggingPlacementLimits.OnlyDoorsCat
                        && openingBic == BuiltInCategory.OST_Doors)

                        || (_noggingInfo.Limits.PlacementLimits == NoggingPlacementLimits.OnlyWindowsCat
                        && openingBic == BuiltInCategory.OST_Windows)

                        || _noggingInfo.Limits.PlacementLimits == NoggingPlacementLimits.OnlyOpeningsCat
                        && GlobalOpeningSettings.IsNonDoorWindowOpening(openingBic);
        }

        /// <summary>
        /// Each curve is cut at the bottom plate crossing (its start is kept up to that point) and
        /// at the top plate crossing (its end). A later plate segment overrides an earlier one. A
        /// curve that misses every plate keeps its ends, and its flag stays false.
        /// </summary>
        private ExtendedInfoLR TryToLethneTheeseToTopBottom(
            ref Line leftCurve, ref Line rightCurve)
        {
            // All flags start false, and only a crossing that is found sets one.
            ExtendedInfoLR result = new ExtendedInfoLR();

            try
            {
                // Each bottom plate segment gives its own line, and segments that give null are
                // skipped. Several segments can cut the same curve in turn.
                foreach (var bottomSegment in Outter.BottomProfile)
                {
                    var bottomExplictProfCurve = TotalFrame.GetBottomSegmentLineForNogingsNoBeams(
                           this._frameManager, _frameManager.FrameHost.Document, bottomSegment, this._frame,
                           this._frameManager.DatumPlane, false);

                    if (bottomExplictProfCurve != null)
                    {
                        // Intersections are tested against the curve as it stands after earlier
                        // segments. A curve already cut by one plate segment can therefore still
                        // be cut by a later one.
                        var bottomIntesectionPoint1 =
                            bottomExplictProfCurve.GetCurvesIntersectionPoint(leftCurve);

                        var bottomIntesectionPoint2 =
                            bottomExplictProfCurve.GetCurvesIntersectionPoint(rightCurve);

                        if (bottomIntesectionPoint1 != null)
                        {
                            // The new start is the plate crossing and the upper end is kept. This
                            // relies on end 0 being the lower end.
                            leftCurve = LineUtils.NewLineBound(bottomIntesectionPoint1,
                                leftCurve.GetEndPoint(1));
                            result.LeftBottomExtended = true;
                        }

                        if (bottomIntesectionPoint2 != null)
                        {
                            rightCurve = LineUtils.NewLineBound(bottomIntesectionPoint2,
                                rightCurve.GetEndPoint(1));
                            result.RightBottomExtended = true;
                        }
                    }
                }

                // Top trimming runs after bottom trimming, on the curves already cut. End 0 here
                // can therefore already be a bottom crossing, and it is kept.
                foreach (var topSegment in Outter.TopProfile)
                {
                    var topExplictProfCurve = TotalFrame.GetTopSegmentLineForNogingsNoBeams(
                         this._frameManager, _frameManager.FrameHost.Document, topSegment, this._frame,
                         this._frameManager.DatumPlane, false);

                    if (topExplictProfCurve != null)
                    {
                        var topIntesectionPoint1 =
                            topExplictProfCurve.GetCurvesIntersectionPoint(leftCurve);

                        var topIntesectionPoint2 =
                            topExplictProfCurve.GetCurvesIntersectionPoint(rightCurve);

                        if (topIntesectionPoint1 != null)
                        {
                            leftCurve = LineUtils.NewLineBound(leftCurve.GetEndPoint(0),
                                topIntesectionPoint1);
                            result.LeftTopExtended = true;
                        }

                        if (topIntesectionPoint2 != null)
                        {
                            rightCurve = LineUtils.NewLineBound(rightCurve.GetEndPoint(0),
                                topIntesectionPoint2);
                            result.RightTopExtended = true;
                        }

                    }
                }
            }
            catch
            {
            }

            // Because the curves are ref parameters, cuts made before an exception stay in place,
            // and the returned flags describe exactly those cuts.
            return result;
        }

        /// <summary>
        /// Adds guide lines along an opening's sill to HorizontalsAndOpenings, each paired with the
        /// opening UID. For joined openings, each shared sill gives its lowest beam or its profile
        /// line. For single openings the line comes from the lowest sill beam, otherwise from the
        /// sill frame's segments, and otherwise from the opening's offset bottom curve.
        /// </summary>
        private void AddSillHorizontals(FamilySymbol framingSymbol, FrameOpening fOpening)
        {           


                try
                {

                    // Joined openings take one sill line per shared sill segment. Single openings
                    // take a line from the sill beam, the sill frame, or the opening's offset
                    // bottom curve.
                    if (fOpening.IsJoinedOpening())
                    {
                        foreach (var jSill in fOpening.JoinedOpening.SillPool.SharedSegments)
                        {

                            bool isSlopedSillBeam = false;
                            try
                            {
                                // A sill is counted as sloped when its segment is not parallel to
                                // the frame's left-to-right direction. If the check throws, the
                                // sill is treated as level.
                                if (!(_frame.CommonWallFrameInfo.FrameV.LeftToRight.IsVectorsEqualAnySide(jSill.SharedSegment.SharedSegment.Segment.ProfileCurve.GetVector())))
                                {
                                    isSlopedSillBeam = true;
                                }

                            }
                            catch
                            {
                            }


                            // A throw while checking for beams counts as no beams, so the
                            // profile-line branch below is taken instead.
                            bool hasFramingBeams = false;
                            try
                            {
                                hasFramingBeams = jSill.Sill.BottomSegment.ProfileCurve.HasFramingBeams();
                            }
                            catch
                            {
                            }

                            var openingUid = fOpening.OpeningInfo.OpeningUID;

                            if (hasFramingBeams)
                            {
                                // The lowest sill beam's location curve becomes the guide, and its
                                // beam manager comes from the sill's bottom segment. A null result
                                // adds nothing for this shared sill.
                                FamilyInstance mostBottomHeaderBeam = jSill.Sill.GetMostBottomSillBeam(this._doc, true);

                                if (mostBottomHeaderBeam != null)
                                {
                                    VerticalFrameSegment bottomnova =
                                            new VerticalFrameSegment(mostBottomHeaderBeam.GetLocationCurveCurve(), 0, FrameSide.Left, framingSymbol);

                                    bottomnova.ProfileCurve.FramingBeamsMngr = jSill.Sill.BottomSegment.ProfileCurve.FramingBeamsMngr;

                                    if (isSlopedSillBeam)
                                    {
                                        bottomnova.TMP_TAG = "SlopedHeaderSill";
                                    }
                                    Outter.HorizontalsAndOpenings.Add(new Tuple<VerticalFrameSegment, string>(bottomnova, openingUid));
                                }

                            }
                            else
                            {
                                // Without beams, the sill's bottom profile line is the guide, and
                                // the new segment keeps its own default beam manager.
                                var jSillLine = jSill.Sill.BottomSegment.ProfileCurve.GetLine();

                                VerticalFrameSegment bottomnova =
                                       new VerticalFrameSegment(jSillLine, 0, FrameSide.Left, framingSymbol);

                                if (isSlopedSillBeam)
                                {
                                    bottomnova.TMP_TAG = "SlopedHeaderSill";
                                }
                                Outter.HorizontalsAndOpenings.Add(new Tuple<VerticalFrameSegment, string>(bottomnova, openingUid));
                            }


                        }
                    }
                    else
                    {
                        bool hasFramingBeams = false;
                        try
                        {
                            // If the sill or its segment is missing, this throws. That counts as
                            // no beams and leads to the sill-frame or bottom-curve lines.
                            hasFramingBeams = fOpening.OpeningSill.BottomSegment.ProfileCurve.HasFramingBeams();
                        }
                        catch
                        {
                        }

                        var openingUid = fOpening.OpeningInfo.OpeningUID;

                        

                        if (hasFramingBeams)
                        {
                            // Single openings take the lowest sill beam from the opening itself.
                            // This line gets no slope tag, even when the sill is sloped.
                            FamilyInstance mostBottomHeaderBeam = fOpening.GetMostBottomSillBeam(this._doc);

                            if (mostBottomHeaderBeam != null)
                            {
                                VerticalFrameSegment bottomnova =
                                        new VerticalFrameSegment(mostBottomHeaderBeam.GetLocationCurveCurve(), 0, FrameSide.Left, framingSymbol);

                                bottomnova.ProfileCurve.FramingBeamsMngr = fOpening.OpeningSill.BottomSegment.ProfileCurve.FramingBeamsMngr;
                                Outter.HorizontalsAndOpenings.Add(new Tuple<VerticalFrameSegment, string>(bottomnova, openingUid));
                            }
                        }
                        else
                        {
                        // When a sill frame exists, it replaces the plain bottom curve, and each
                        // of its segments gives one line.
                        if (FrameOpeningUtils.DoesSillFrameExists(
                                  fOpening, _frame.CommonWallFrameInfo.FrameV))
                        {

                        foreach (var bottomFrameSegmentsForHeaders in fOpening.SillFrame.GetAllSegments(true))
                        {
                            // Only the first placed beam of each sill-frame segment is used for
                            // the guide line.
                            var beams = bottomFrameSegmentsForHeaders.GetAllBeams(this._doc);
                            FamilyInstance mostLeftHeaderBeam =
                                            beams.FirstOrDefault();

                            if (mostLeftHeaderBeam != null)
                            {
                                VerticalFrameSegment bottomnova =
                                 new VerticalFrameSegment(mostLeftHeaderBeam.GetLocationCurveCurve(), 0, FrameSide.Left, framingSymbol);

                                // Sill-frame lines are always tagged as sloped, whatever their
                                // actual direction.
                                bottomnova.TMP_TAG = "SlopedHeaderSill";
                                bottomnova.ProfileCurve.FramingBeamsMngr = bottomFrameSegmentsForHeaders.ProfileCurve.FramingBeamsMngr;

                                Outter.HorizontalsAndOpenings.Add(new Tuple<VerticalFrameSegment, string>(bottomnova, openingUid));

                            }
                            else
                            {
                                // With no beam, the sill-frame curve is moved down by the
                                // opening's bottom offset to act as the guide.
                                VerticalFrameSegment bottomnova =
                                new VerticalFrameSegment(bottomFrameSegmentsForHeaders.ProfileCurve.GetCurve().
                                    CreateTransformed(
                                    Transform.CreateTranslation(_frame.CommonWallFrameInfo.FrameV.BottomToTop.Negate() * fOpening.GetBottomOffset(true)))
                                    , 0, FrameSide.Left, framingSymbol);
                                // The moved curve takes no beam manager from the sill frame,
                                // unlike the beam case above.
                                bottomnova.TMP_TAG = "SlopedHeaderSill";
                                Outter.HorizontalsAndOpenings.Add(new Tuple<VerticalFrameSegment, string>(bottomnova, openingUid));

                            }

                        }
                        } else
                            {
                                // if frame does not exists!
                            var jSillLine = fOpening.OpeningInfo.GetBottomCurveWithOpeningOffset(_frame.CommonWallFrameInfo.FrameV,
                            fOpening, true);

                            // The curve from GetBottomCurveWithOpeningOffset is used as it is,
                            // with no move, no tag and no copied beam manager.
                            VerticalFrameSegment bottomnova =
                                   new VerticalFrameSegment(jSillLine, 0, FrameSide.Left, framingSymbol);
                            Outter.HorizontalsAndOpenings.Add(new Tuple<VerticalFrameSegment, string>(bottomnova, openingUid));

                            }
                        }



                    }
                }
                catch
                {
                }
            }
      

        /// <summary>
        /// This mirrors AddSillHorizontals at the top. Headers give their first header beam or
        /// their top profile line, and top support headers give their first beam. Single openings
        /// without header beams fall back to header-frame segments or to the opening's top curve.
        /// Each line is paired with the opening UID.
        /// </summary>
        private void AddHeaderHorizontals(FamilySymbol framingSymbol, FrameOpening fOpening)
        {          
                try
                {

                    // Joined openings add one line per shared header segment, then one per top
                    // support segment. The top support lines are never tagged as sloped.
                    if (fOpening.IsJoinedOpening())
                    {
                        foreach (var jHeader in fOpening.JoinedOpening.HeaderPool.SharedSegments)
                        {

                            bool isSlopedHeaderBeam = false;
                            try
                            {
                                
                                // This is the same slope test as for sills. A header segment that
                                // is not parallel to the frame's left-to-right direction, in
                                // either sense, is tagged SlopedHeaderSill.
                                if (!(_frame.CommonWallFrameInfo.FrameV.LeftToRight.IsVectorsEqualAnySide(jHeader.SharedSegment.SharedSegment.Segment.ProfileCurve.GetVector())))
                                {
                                    isSlopedHeaderBeam = true;
                                }

                            }
                            catch
                            {
                            }


                            bool hasFramingBeams = false;
                            try
                            {
                                hasFramingBeams = jHeader.Header.TopSegment.ProfileCurve.HasFramingBeams();
                            }
                            catch
                            {
                            }

                            var openingUid = fOpening.OpeningInfo.OpeningUID;

                            if (hasFramingBeams)
                            {
                                // The first header beam's location curve becomes the guide, and it
                                // carries the beam manager of the header's top segment.
                                FamilyInstance mostBottomHeaderBeam = jHeader.Header.GetFirstHeaderBeam(this._doc);

                                if (mostBottomHeaderBeam != null)
                                {
                                    VerticalFrameSegment bottomnova =
                                      new VerticalFrameSegment(mostBottomHeaderBeam.GetLocationCurveCurve(), 0, FrameSide.Left, framingSymbol);

                                    bottomnova.ProfileCurve.FramingBeamsMngr = jHeader.Header.TopSegment.ProfileCurve.FramingBeamsMngr;

                                    if (isSlopedHeaderBeam)
                                    {
                                        bottomnova.TMP_TAG = "SlopedHeaderSill";
                                    }
                                
                                    this.Outter.HorizontalsAndOpenings.Add(new Tuple<VerticalFrameSegment, string>(bottomnova, openingUid));
                                }

                        }
                            else
                            {
                                // Without beams, the header's top profile line is the guide, with
                                // a slope tag only when the shared segment is sloped.
                                var jHeaderLine = jHeader.Header.TopSegment.ProfileCurve.GetLine();

                                VerticalFrameSegment bottomnova =
                                       new VerticalFrameSegment(jHeaderLine, 0, FrameSide.Left, framingSymbol);

                                if (isSlopedHeaderBeam)
                                {
                                    bottomnova.TMP_TAG = "SlopedHeaderSill";
                                }
                                Outter.HorizontalsAndOpenings.Add(new Tuple<VerticalFrameSegment, string>(bottomnova, openingUid));
                            }

                        }

                        // Top support segments are added after all header segments of the join. A
                        // null beam adds nothing, and there is no fallback to a profile line here.
                        foreach (var jHeader in fOpening.JoinedOpening.TopSupportPool.SharedSegments)
                        {
                            var openingUid = fOpening.OpeningInfo.OpeningUID;

                            FamilyInstance mostBottomHeaderBeam = jHeader.Header.GetFirstHeaderBeam(this._doc);

                            if (mostBottomHeaderBeam != null)
                            {
                                VerticalFrameSegment bottomnova =
                                  new VerticalFrameSegment(mostBottomHeaderBeam.GetLocationCurveCurve(), 0, FrameSide.Left, framingSymbol);

                                bottomnova.ProfileCurve.FramingBeamsMngr = jHeader.Header.TopSegment.ProfileCurve.FramingBeamsMngr;

                                this.Outter.HorizontalsAndOpenings.Add(new Tuple<VerticalFrameSegment, string>(bottomnova, openingUid));
                            }
                        }
                    }
                    else
                    {
                        bool hasFramingBeams = false;
                        try
                        {
                            // A throw here counts as no beams, which leads to the header-frame or
                            // top-curve branch.
                            hasFramingBeams = fOpening.OpeningHeader.TopSegment.ProfileCurve.HasFramingBeams();
                        }
                        catch
                        {
                        }

                        var openingUid = fOpening.OpeningInfo.OpeningUID;

                        if (hasFramingBeams)
                        {
                            FamilyInstance mostBottomHeaderBeam = fOpening.OpeningHeader.GetFirstHeaderBeam(this._doc);

                            if (mostBottomHeaderBeam != null)
                            {
                                VerticalFrameSegment bottomnova =
                                  new VerticalFrameSegment(mostBottomHeaderBeam.GetLocationCurveCurve(), 0, FrameSide.Left, framingSymbol);

                                bottomnova.ProfileCurve.FramingBeamsMngr = fOpening.OpeningHeader.TopSegment.ProfileCurve.FramingBeamsMngr;

                                this.Outter.HorizontalsAndOpenings.Add(new Tuple<VerticalFrameSegment, string>(bottomnova, openingUid));
                            }

                        // The top support header is always read on this path. If it is null, the
                        // resulting exception is caught by the outer catch.
                        mostBottomHeaderBeam = fOpening.TopSupportHeader.GetFirstHeaderBeam(this._doc);

                        // The top support line is added on the beams branch only. The header-frame
                        // and top-curve branches add no top support line.
                        if (mostBottomHeaderBeam != null)
                        {
                            VerticalFrameSegment bottomnova1 =
                              new VerticalFrameSegment(mostBottomHeaderBeam.GetLocationCurveCurve(), 0, FrameSide.Left, framingSymbol);

                            bottomnova1.ProfileCurve.FramingBeamsMngr = fOpening.TopSupportHeader.TopSegment.ProfileCurve.FramingBeamsMngr;

                            this.Outter.HorizontalsAndOpenings.Add(new Tuple<VerticalFrameSegment, string>(bottomnova1, openingUid));
                        }

                        }
                        else
                        {
                            if (FrameOpeningUtils.DoesHeaderFrameExists(
                                fOpening, _frame.CommonWallFrameInfo.FrameV))
                            {
                                // Each header-frame segment adds one line, taken from its first
                                // beam or, when it has no beams, from its moved profile curve. All
                                // of these lines are tagged SlopedHeaderSill.
                                foreach (var bottomFrameSegmentsForHeaders in fOpening.HeaderFrame.GetAllSegments(true))
                                {

                                    var beams = bottomFrameSegmentsForHeaders.GetAllBeams(
                                               _doc);
                                    FamilyInstance mostLeftHeaderBeam =
                                               beams.FirstOrDefault();




                                    if (mostLeftHeaderBeam != null)
                                    {
                                        VerticalFrameSegment bottomnova =
                                                 new VerticalFrameSegment(
                                                     mostLeftHeaderBeam.GetLocationCurveCurve(), 0, FrameSide.Left, framingSymbol);

                                        bottomnova.ProfileCurve.FramingBeamsMngr = bottomFrameSegmentsForHeaders.ProfileCurve.FramingBeamsMngr;
                                        bottomnova.TMP_TAG = "SlopedHeaderSill";
                                        Outter.HorizontalsAndOpenings.Add(new Tuple<VerticalFrameSegment, string>(bottomnova, openingUid));

                                    }
                                    else
                                    {
                                        // With no beam, the header-frame curve is moved up by the
                                        // opening's top offset to act as the guide.
                                        VerticalFrameSegment bottomnova =
                                               new VerticalFrameSegment(bottomFrameSegmentsForHeaders.ProfileCurve.GetCurve().
                                                CreateTransformed(
                                             Transform.CreateTranslation(_frame.CommonWallFrameInfo.FrameV.BottomToTop * fOpening.GetTopOffset(true))),
                                             0, FrameSide.Left, framingSymbol);
                                        bottomnova.TMP_TAG = "SlopedHeaderSill";
                                        Outter.HorizontalsAndOpenings.Add(new Tuple<VerticalFrameSegment, string>(bottomnova, openingUid));

                                    }




                                }
                            }
                            else
                            {
                            // if frame does not exists!
                            var jHeaderLine = fOpening.OpeningInfo.GetTopCurveWithBothOpeningOffsets(
                                            _frame.CommonWallFrameInfo.FrameV,
                                            fOpening,
                                            true,
                                            true,
                                            true);

                                    // The curve from GetTopCurveWithBothOpeningOffsets is added as
                                    // it is, with no tag and no copied beam manager.
                                    VerticalFrameSegment bottomnova =
                                           new VerticalFrameSegment(jHeaderLine, 0, FrameSide.Left, framingSymbol);
                                    Outter.HorizontalsAndOpenings.Add(new Tuple<VerticalFrameSegment, string>(bottomnova, openingUid));

                            }
                        }

                    }
                }
                catch
                {
                }
            
        }

        

        /// <summary>
        /// All the work happens here. Settings are stored, two profile updaters are built from the
        /// framing updater's opening boxes and split lists, and Init fills the model. frameManager
        /// and framingUpdater are read before any catch, so a null for either makes the constructor
        /// throw.
        /// </summary>
        public FrameAsCurveModel(NoggingInfo noggingInfo, Document doc, TotalFrame frame, FrameDatumPlane profilePlane,
            WallFramingManager frameManager, FramingUpdater framingUpdater,
            bool applyBridging,
            bool addSeparateTBeams = true,
            bool includeAllKingStuds = false,
            bool allowDiagonalCriples = false,
            bool dontAddVirtualSegmentWhenOpeningHasNoKingOrTrimmers = false,
            bool addSupportStuds = false,
            Predicate<AdditionalVerticalAdditionalStudCreateData> aditionalSupportFilter = null,
            Predicate<AdditionalElementCreateData> additionalHorizontalElementFilter = null,
            Func<List<NoggingsManager>, List<NoggingsManager>> filterNoggingManagers = null,
            Func<Curve, AdditionalElementCreateData, Curve> transformAdditionalSplitCrossedStudsCurve = null
            )
        {
            // A null filter keeps the default, which accepts every support stud.
            if (aditionalSupportFilter != null)
            {
                AdditionalSupportFilter = aditionalSupportFilter;
            }

            // ApplyBridging is stored for GetCalculated. The same value also goes to Init as an
            // argument.
            this.ApplyBridging = applyBridging;

            this._noggingInfo = noggingInfo;
            this._frame = frame;
            this._doc = doc;
            this._profilePlane = profilePlane;

            _frameManager = frameManager;

            // This is read outside any try, so a frame manager without a datum plane makes the
            // constructor throw.
            _frameBottomToTopDirection = frameManager.DatumPlane.BottomToTop;

            this.includeAllKingStuds = includeAllKingStuds;
            this.allowDiagonalCriples = allowDiagonalCriples;
            this.dontAddVirtualSegmentWhenOpeningHasNoKingOrTrimmers =
                dontAddVirtualSegmentWhenOpeningHasNoKingOrTrimmers;
            this.AddSupportStuds = addSupportStuds;
            this.ADD_SEPARATE_T_BEAMS = addSeparateTBeams;

            // Both updaters are built with a final flag of false. FillTopBottomAndSide uses them
            // only when the frame has no plates of its own.
            Framing.Update.TopBottomPlates.CreateUpdate.BottomProfileUpdater bottomProfileUpdater =
                BottomProfileUpdaterFactory.Create(frame,
                frameManager,
                frameManager.FramingSymbols,
                framingUpdater.OpeningBoxes,
                framingUpdater._neededTJoinSplits,
                framingUpdater._neededTopBottomPlateSplits,
                framingUpdater.SetFlangeForTop, false);

            Framing.Update.TopBottomPlates.CreateUpdate.TopProfileUpdater topProfileUpdater =
                TopProfileUpdaterFactory.Create(
                    frameManager,
                    framingUpdater.OpeningBoxes,
                    framingUpdater._neededTJoinSplits,
                    framingUpdater._neededTopBottomPlateSplits,
                    framingUpdater.SetFlangeForTop, false);

            // Init runs last, after every field it reads has been set. _frameStartToEndDir is the
            // only field it sets itself before building.
            this.Init(framingUpdater,
                bottomProfileUpdater, topProfileUpdater, applyBridging,
                additionalHorizontalElementFilter,
                filterNoggingManagers,
                includeAllKingStuds,
                transformAdditionalSplitCrossedStudsCurve);
        }

        /// <summary>
        /// Fills Outter in a fixed order. Plates and sides come first, then the horizontal sources
        /// for vertical-nogging types, or studs, T-junctions and opening bounds for the rest. One
        /// catch surrounds everything, so an exception in a step without its own catch ends the
        /// fill and leaves whatever was added so far.
        /// </summary>
        private void Init(FramingUpdater framingUpdater,
            BottomProfileUpdater bottomProfileUpdater,
            TopProfileUpdater topProfileUpdater,
            bool applyBridging,
            Predicate<AdditionalElementCreateData> additionalHorizontalElementFilter,
            Func<List<NoggingsManager>, List<NoggingsManager>> filterNoggingManagers = null,
            bool includeOnlyMostOutsidKings = false,
            Func<Curve, AdditionalElementCreateData, Curve> transformAdditionalSplitCrossedStudsCurve = null)
        {



            try
            {
               // The start-to-end direction must be set before any step below, because they all
               // offset or measure along it. If reading it throws, the catch leaves the model
               // empty.
               _frameStartToEndDir = _frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();

                // The stud symbol is read before Outter exists, so a missing symbol makes Init's
                // catch leave Outter null.
                FamilySymbol studSymbol =
                            _frameManager.FramingSymbols.VerticalStudSymbol.Symbol;

                Outter = new OutterProfile();

                // Only VerticalsAndOpenings is created here. HorizontalsAndOpenings is used as
                // OutterProfile's constructor leaves it.
                Outter.VerticalsAndOpenings = new List<Tuple<VerticalFrameSegment, string, string>>();




                // The top and bottom plates must be filled first. TryToLethneTheeseToTopBottom
                // trims every later bound against them.
                FillTopBottomAndSide(_frameManager, bottomProfileUpdater, topProfileUpdater);


                // Vertical-nogging frames are modelled from horizontals (noggings, headers, sills)
                // and T-junction gap boxes. All other stud types are modelled from verticals, and
                // opening horizontals are added only when some opening has a sloped top or bottom.
                if (StudTypeUtilities.IsVerticalNogging(this._noggingInfo.StudsType))
                {
                    // This path adds horizontals, opening headers and sills, and T-junction gap
                    // boxes. It collects no studs, kings or virtual opening bounds.
                    this.FillHorizontalNoggingsAndAditionalHorizontal(
                        applyBridging,
                        additionalHorizontalElementFilter,
                        filterNoggingManagers,
                        transformAdditionalSplitCrossedStudsCurve);
                    // Headers and sills are added here for every opening, sloped or not, and the
                    // placement-limit boxes come from the same call.
                    this.AddOpeningHorizontals(studSymbol);
                    // Only T-junctions with a layer gap give boxes. Beams at T-junctions are not
                    // added on this path.
                    this.AddTJoinProtectionBoxes();                    
                }
                else
                {
                    // Other noggings are collected only when this nogging's own placement type is
                    // zero and short noggings are off.
                    if ((int)_noggingInfo.DiagonalSettings.PlacementType == 0
                        && !this._noggingInfo.UseShortNoggings
                        )
                    {
                        // This replaces any caller filter. It keeps only the managers listed
                        // before this model's own nogging settings whose diagonal placement type
                        // is non-zero. If this model's settings are not found, it returns an empty
                        // list and no noggings are added.
                        filterNoggingManagers = noggingmanagers => 
                        {
                            var localManagers = new List<NoggingsManager>();

                            // Match is by reference equality of the settings object, not by value.
                            var thid = noggingmanagers.FindIndex(x => this._noggingInfo == x.Settings.Settings);
                            if(thid != -1)
                            {
                                // Example: managers [A with placement type 1, B with type 0, this
                                // one, C with type 2] give [A]. B is excluded by its type 0, and C
                                // comes after this one.
                                for (int i = 0; i < thid; i++)
                                {
                                    if ((int)noggingmanagers[i].Settings.Settings.DiagonalSettings.PlacementType != 0)
                                    {
                                        localManagers.Add(noggingmanagers[i]);
                                    }
                                }
                            }
                           
                            return localManagers;
                        };

                        // When the condition above fails, this path adds no noggings at all.
                        this.FillHorizontalNoggings(filterNoggingManagers);
                    }
                    // Studs and ridges come first, then T-junctions, then opening bounds, and
                    // VerticalsAndOpenings follows that order.
                    this.FillVerticalStudsRidgesAndAdditionalVertical(framingUpdater, applyBridging);
                    // AddTJoin has no catch of its own. An exception there reaches Init's catch
                    // and skips the opening verticals and horizontals below.
                    this.AddTJoin(applyBridging, this._frameStartToEndDir);

                    this.AddOpeningVerticals(applyBridging, studSymbol);

                    // Non-vertical-nogging frames only need header and sill lines when the opening
                    // is sloped. Otherwise no header or sill guide is added.
                    if (HasOpeningsWithSlopedHeaderSill())
                    {
                        // These header and sill lines come after all the opening verticals.
                        this.AddOpeningHorizontals(studSymbol);
                    }
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Checks each opening and, for joins, each single opening inside, with
        /// IsOpeningTopOrBottomSloped. It returns false for a frame without openings, and also when
        /// any check throws; no header or sill guides are then added on the vertical path.
        /// </summary>
        private bool HasOpeningsWithSlopedHeaderSill()
        {
        try
        {
            Predicate<FrameOpening> isSloped = x =>
                x.OpeningInfo.IsOpeningTopOrBottomSloped(_frame.CommonWallFrameInfo.FrameV);

            return _frame.FrameOpenings.Any(x =>
                isSloped(x)
                ||
                (x.IsJoinedOpening() && x.JoinedOpening.OpeningsInJoin.Any(y => isSloped(y)))
                );
        }
        catch { }

            return false;
        }

        /// <summary>
        /// Adds the opening-related verticals in three stages. First come the king segments, or
        /// frame-end beams when bridging. Then each opening's virtual bounds and placement-limit
        /// boxes are added. Cripples and trimmers come last, and only when not bridging. The
        /// non-bridging king loop has no catch, so a throw there ends Init. The other stages catch
        /// their own exceptions.
        /// </summary>
        private void AddOpeningVerticals(bool applyBridging, FamilySymbol studSymbol)
        {
            // Without bridging, king segments are added: each stud as its own segment when
            // includeAllKingStuds is set, otherwise the whole segment only if it has beams. With
            // bridging, only the frame-end beams recorded on side segments are added.
            if (!applyBridging)
            {
                // Each tuple is a king segment with its opening UID and join UID, and these are
                // passed on unchanged to VerticalsAndOpenings.
                var kingManagers = _frame.
                    GetAllOpeningVerticalSegmentsWithOpeningUid(true);

                foreach (var sg in kingManagers)
                {
                    if (sg.Item1 != null)
                    {
                        var studsKings = sg.Item1.GetAllBeams(this._doc);

                        // Each king stud becomes its own segment carrying only that beam, and
                        // keeps the group's TMP_TAG.
                        if (includeAllKingStuds)
                        {
                            foreach (var kingStud in studsKings)
                            {
                                var studC = kingStud.GetLocationCurveCurve() as Line;
                                VerticalFrameSegment studSegment =
                                    new VerticalFrameSegment(studC, 0, FrameSide.Left, kingStud.Symbol)
                                    {
                                        TMP_TAG = sg.Item1.TMP_TAG
                                    };

                                // The new segment's own beam manager receives this one stud, so
                                // each stud's beam data stays separate from the rest of the group.
                                studSegment.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(
                                          new FramingBeam(kingStud, ""));
                                

                                this.Outter.VerticalsAndOpenings.Add(
                                    new Tuple<VerticalFrameSegment, string, string>(
                                        studSegment, sg.Item2, sg.Item3));
                            }

                        }

                        else if (studsKings != null && studsKings.Count > 0)
                        {
                            // The group segment goes in as it is, and its beam manager keeps all
                            // the studs of the group.
                            this.Outter.VerticalsAndOpenings.Add(
                                        new Tuple<VerticalFrameSegment, string, string>(
                                            sg.Item1, sg.Item2, sg.Item3));
                        }
                    }
                }
            }
            else
            {
                try
                {
                    // Only side segments that record the UID of a frame-end beam are used.
                    // Elements that no longer exist in the document are skipped.
                    var bridgingWallEnds = _frame.SideSegments.FindAll(x => !string.IsNullOrWhiteSpace(x.ThisElementUidDeletedThisFrameEndBeams));

                    foreach (var item in bridgingWallEnds)
                    {
                        // Revit returns null for a unique ID that no longer resolves. An element
                        // that is not a FamilyInstance also gives null through the cast.
                        var beam = this._doc.GetElement(item.ThisElementUidDeletedThisFrameEndBeams) as FamilyInstance;

                        if (beam != null)
                        {




                            // The recorded beam's location curve and symbol define the new
                            // vertical, which carries no opening UID.
                            var newVerticalSide =
                                new VerticalFrameSegment(beam.GetLocationCurveCurve(), 0, FrameSide.Left, beam.Symbol);

                            newVerticalSide.ProfileCurve.FramingBeamsMngr = new FramingBeamsManager(beam.Symbol)
                            {
                                FramingBeams = new List<FramingBeam>() { new FramingBeam(beam, "") }
                            };

                            this.Outter.VerticalsAndOpenings.Add(new Tuple<VerticalFrameSegment, string, string>(
                                newVerticalSide, null, null));


                        }
                    }
                }
                catch { }
            }

            



            try
            {
                // Runs once before the loop. AddOpeningHorizontals may run it again later.
                FixNoOpenings();

                // When joining is enabled, bounds are collected across all openings and handled
                // together after the loop. Otherwise each opening gets its limit boxes and bounds
                // right away.
                var shouldJoinOpeningBoundsBasedOnAttachmentSettings = _noggingInfo.Limits.IsJoinOpeningsEnabled();

                // Used only when joining is enabled; otherwise it stays empty.
                List<VerticalOpeningNoggingBounds> allJoinedOpeningVerticalBounds =
                    new List<VerticalOpeningNoggingBounds>();

                foreach (FrameOpening fOpening in _frame.FrameOpenings)
                {
                    List<VerticalOpeningNoggingBounds> onlyVerticalBounds;

                    // Every opening is processed with the caller's bridging flag. The returned
                    // flag is not used here.
                    AddOpeningVerticalsKingOrTrimmer(
                        applyBridging, studSymbol, fOpening, out onlyVerticalBounds);



                    if (!shouldJoinOpeningBoundsBasedOnAttachmentSettings)
                    {
                        // The limit boxes for this opening are added before its bounds.
                        this.AddBoxesFromOpeningForPlacementLimits(fOpening);

                        foreach (var bound in onlyVerticalBounds)
                        {
                            if (bound?.Left != null)
                            {
                                this.Outter.VerticalsAndOpenings.Add(bound.Left);
                            }

                            if (bound?.Right != null)
                            {
                                this.Outter.VerticalsAndOpenings.Add(bound.Right);
                            }
                        }
                    }
                    else
                    {
                        // The single-opening method always hands back a list, possibly empty, so
                        // this check only skips a null.
                        if (onlyVerticalBounds != null)
                        {
                            allJoinedOpeningVerticalBounds.AddRange(onlyVerticalBounds);
                        }
                    }
                }

                if (shouldJoinOpeningBoundsBasedOnAttachmentSettings)
                {
                    // Runs even when no bounds were gathered. It then still adds the middle boxes
                    // and the merged limit boxes.
                    this.AddBoxesFromOpeningForPlacementLimitsJoinOpenings(allJoinedOpeningVerticalBounds);
                }
            }
            catch
            {
            }




            // Cripple and trimmer segments are only added when bridging is off.
            if (!applyBridging)
            {
                // One outer try covers all openings. Inside it, each kind of segment has its own
                // try, so a failure skips that kind for one opening only.
                try
                {
                    // Openings are visited in the frame's order, and all segments of one opening
                    // are added before the next opening starts.
                    foreach (FrameOpening fOpening in _frame.FrameOpenings)
                    {

                        var openingUid = fOpening.OpeningInfo.OpeningUID;

                        try
                        {
                            // Bottom cripples are guarded by a null check only. Every segment the
                            // manager returns is added as separate segments, tagged as bottom
                            // cripples and carrying the opening UID.
                            if (fOpening.BottomCrippleStudsManager != null)
                            {
                                fOpening.BottomCrippleStudsManager.GetAllSegments().ForEach(
                                        x =>
                                        {
                                            // Cripple and trimmer segments are added as separate
                                            // segments, tagged by kind, with the opening UID. For
                                            // joined openings the join UID is added as well.
                                            TotalFrameUtils.AddSeparateSegments(x, Outter.VerticalsAndOpenings,
                                         _doc, studSymbol, _frameStartToEndDir,
                                            GLOBAL_PARAMETERS.TMP_BOTTOM_CRIPPLE_TAG,
                                            openingUid
                                            );
                                        }
                                        );
                            }

                            // Joined openings add the join's own cripple segments on top of
                            // anything on the opening's manager, and these also carry the join
                            // UID.
                            if (fOpening.IsJoinedOpening())
                            {
                                fOpening.JoinedOpening.GetAllBottomCrippleSegments()
                                    .ForEach(
                                    x =>
                                    {
                                        TotalFrameUtils.AddSeparateSegments(x, Outter.VerticalsAndOpenings,
                                         _doc, studSymbol, _frameStartToEndDir,
                                        GLOBAL_PARAMETERS.TMP_BOTTOM_CRIPPLE_TAG,
                                        openingUid,
                                        fOpening.JoinedOpening.OpeningUid

                                        );

                                    }
                                    );
                            }
                        }
                        catch
                        {
                        }

                        try
                        {
                            if (fOpening.TopCrippleStudsManager != null)
                            {
                                fOpening.TopCrippleStudsManager.GetAllSegments().ForEach(
                                            x =>
                                            {
                                                // Only top cripples and ridges pass the
                                                // diagonal-cripple option on.
                                                TotalFrameUtils.AddSeparateSegments(x, Outter.VerticalsAndOpenings,
                                             _doc, studSymbol, _frameStartToEndDir,
                                            GLOBAL_PARAMETERS.TMP_TOP_CRIPPLE_TAG,
                                            openingUid,
                                            null,
                                            this.allowDiagonalCriples
                                                );
                                            }
                                            );
                            }

                            // HeaderFrame and SillFrame are read without a null check. If either
                            // is missing, the remaining top-cripple steps for this opening are
                            // skipped by the catch.
                            if (fOpening.HeaderFrame.TopCripleRidges != null)
                            {
                                // Cripple ridges from the header frame are added with the top
                                // cripple tag and the diagonal option.
                                fOpening.HeaderFrame.TopCripleRidges.CrippleRidges.ForEach(
                                            x =>
                                            {
                                                TotalFrameUtils.AddSeparateSegments(x, Outter.VerticalsAndOpenings,
                                                _doc, studSymbol, _frameStartToEndDir,
                                               GLOBAL_PARAMETERS.TMP_TOP_CRIPPLE_TAG,
                                               openingUid,
                                               null,
                                               this.allowDiagonalCriples
                                                   );
                                            }
                                            );
                            }

                            // Cripple ridges from the sill frame are also tagged as top cripples.
                            if (fOpening.SillFrame.TopCripleRidges != null)
                            {
                                fOpening.SillFrame.TopCripleRidges.CrippleRidges.ForEach(
                                            x =>
                                            {
                                                TotalFrameUtils.AddSeparateSegments(x, Outter.VerticalsAndOpenings,
                                             _doc, studSymbol, _frameStartToEndDir,
                                            GLOBAL_PARAMETERS.TMP_TOP_CRIPPLE_TAG,
                                            openingUid,
                                            null,
                                            this.allowDiagonalCriples
                                                );
                                            }
                                            );
                            }

                            if (fOpening.IsJoinedOpening())
                            {
                                fOpening.JoinedOpening.GetAllTopCrippleSegments()
                                    .ForEach(
                                    x =>
                                    {
                                        TotalFrameUtils.AddSeparateSegments(x, Outter.VerticalsAndOpenings,
                                         _doc, studSymbol, _frameStartToEndDir,
                                        GLOBAL_PARAMETERS.TMP_TOP_CRIPPLE_TAG,
                                        openingUid,
                                        fOpening.JoinedOpening.OpeningUid,
                                        this.allowDiagonalCriples
                                        );

                                    }
                                    );
                            }
                        }
                        catch
                        {
                        }

                        try
                        {
                            // Top trimmers are guarded by HasTopTrimmers, while the other managers
                            // in this loop are guarded by a null check only.
                            if (fOpening.HasTopTrimmers())
                            {
                                fOpening.TopTrimmerStudsManager.GetAllSegments().ForEach(
                                                x =>
                                                {
                                                    TotalFrameUtils.AddSeparateSegments(x, Outter.VerticalsAndOpenings,
                                                 _doc, studSymbol, _frameStartToEndDir,
                                                    GLOBAL_PARAMETERS.TMP_TOP_TRIMMER_TAG,
                                                    openingUid
                                                    );
                                                }
                                                );

                            }

                            if (fOpening.IsJoinedOpening())
                            {
                                fOpening.JoinedOpening.GetAllTopTrimmerSegments()
                                    .ForEach(
                                    x =>
                                    {
                                        TotalFrameUtils.AddSeparateSegments(x, Outter.VerticalsAndOpenings,
                                         _doc, studSymbol, _frameStartToEndDir,
                                        GLOBAL_PARAMETERS.TMP_TOP_TRIMMER_TAG,
                                        openingUid,
                                        fOpening.JoinedOpening.OpeningUid

                                       );

                                    }
                                    );
                            }
                        }
                        catch
                        {
                        }

                        try
                        {
                            if (fOpening.BottomTrimmerStudsManager != null)
                            {
                                fOpening.BottomTrimmerStudsManager.GetAllSegments().ForEach(
                                                x =>
                                                {
                                                    TotalFrameUtils.AddSeparateSegments(x, Outter.VerticalsAndOpenings,
                                                 _doc, studSymbol, _frameStartToEndDir,
                                                    GLOBAL_PARAMETERS.TMP_BOTTOM_TRIMMER_TAG,
                                                    openingUid
                                                    );
                                                }
                                                );
                            }

                            if (fOpening.IsJoinedOpening())
                            {
                                fOpening.JoinedOpening.GetAllBottomTrimmerSegments()
                                    .ForEach(
                                    x =>
                                    {
                                        TotalFrameUtils.AddSeparateSegments(x, Outter.VerticalsAndOpenings,
                                         _doc, studSymbol, _frameStartToEndDir,
                                        GLOBAL_PARAMETERS.TMP_BOTTOM_TRIMMER_TAG,
                                        openingUid,
                                        fOpening.JoinedOpening.OpeningUid

                                       );

                                    }
                                    );
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                catch
                {
                }

            }
        }

        /// <summary>
        /// Builds the two virtual bounds of one single opening, and hands joined openings to the
        /// join version. The opening's side lines are moved outward past trimmers and kings and
        /// extended by the sill and header heights. Then cripple boxes are added, the lines are
        /// lengthened under limits, trimmed to the plates, pushed by the opening's side offsets and
        /// trimmed again. Finally they are tagged and borrow a beam manager.
        /// </summary>
        private bool AddOpeningVerticalsKingOrTrimmer(bool applyBridging, FamilySymbol studSymbol, FrameOpening fOpening,
            out List<VerticalOpeningNoggingBounds> verticalBounds
            )
        {
            verticalBounds = new List<VerticalOpeningNoggingBounds>();

            // One try covers the whole method. An exception anywhere returns applyBridging as it
            // stood at that moment, and verticalBounds is then empty, because the single Add comes
            // last.
            try
            {
                // A setting from the frame's tools settings. It is combined below with
                // applyBridging as the caller passed it, before any override.
                var      has_connectToInternalTrimmerOrKingStud          = _frame.CommonWallFrameInfo.ToolsSettings.ConnectLongNoggingToInternalOpeningElement;
                // Connecting long noggings to the internal trimmer or king only takes effect when
                // bridging. In the non-bridging path the offsets always go to the outer side.
                bool     connectToInternalTrimmerOrKingStud              = has_connectToInternalTrimmerOrKingStud && applyBridging;

                if (fOpening.IsJoinedOpening())
                {
                    AddOpeningVerticalsKingOrTrimmerJoinedOpening(
                        applyBridging,
                        studSymbol,
                        fOpening,
                        connectToInternalTrimmerOrKingStud,
                        out verticalBounds);

                    // Joined openings return the caller's bridging flag unchanged, because the
                    // overrides below have not run yet.
                    return applyBridging;
                }

                      bool     hasKingStud                                     = fOpening.HasKingBeams();
                      bool     hasTrimmers                                     = fOpening.HasTrimmers();
                      bool     tryToPlaceVirtualSegmentsOnMostInnerKing        = this.dontAddVirtualSegmentWhenOpeningHasNoKingOrTrimmers;
                              
// This is a local copy for this opening only. A triangular profile sets it to true without
// changing the instance field, so later openings are not affected.
bool dontAddVirtualSegmentForThisOpening = dontAddVirtualSegmentWhenOpeningHasNoKingOrTrimmers;
if(!dontAddVirtualSegmentForThisOpening)
{
// The null-conditional chain makes an opening without info or without a profile count as not
// triangular.
dontAddVirtualSegmentForThisOpening = fOpening?.OpeningInfo?.ProfileOfOpening?.IsTriangle() == true;
}
// The virtual segments are placed on the innermost king whenever the value above is true, whether
// it came from the constructor argument or from a triangular opening.
tryToPlaceVirtualSegmentsOnMostInnerKing        = dontAddVirtualSegmentForThisOpening;

// With bridging, existing kings and trimmers do not stop bounds from being built.
if (applyBridging)
{
    hasKingStud = false;
    hasTrimmers = false;
}



// With any placement limit, kings and trimmers are treated as absent. The opening always takes the
// branch that builds virtual left and right bounds, and offsets are computed as for bridging.
if (_noggingInfo.Limits.PlacementLimits != NoggingPlacementLimits.NoLimits)
{
    hasKingStud = false;
    hasTrimmers = false;
    applyBridging = true;
}
else if (!applyBridging)
{
    // After this chain applyBridging is always true. With a limit, kings and trimmers are forced
    // to count as absent. With no limit and no bridging, snapping to the innermost king is forced.
    // With no limit and bridging, kings and trimmers were already cleared above. Any opening with
    // OpeningInfo therefore enters the bounds branch below, and the bridging offset block always
    // runs.
    tryToPlaceVirtualSegmentsOnMostInnerKing = true;
    applyBridging = true;
}

// True only when a placement limit is set and the bounds are not being snapped to the innermost
// king. In that case the bounds move out past the kings instead of stopping at the internal
// trimmer.
bool forceAddingCurveNoLimitShouldBeApplied = _noggingInfo.Limits.PlacementLimits != NoggingPlacementLimits.NoLimits
                                                      &&
                                                        !tryToPlaceVirtualSegmentsOnMostInnerKing;



                      
                // Bounds are built only when the opening has neither kings nor trimmers, or when
                // snapping to the innermost king was requested. After the overrides above, any
                // opening with OpeningInfo qualifies whenever a limit is set.
                if (fOpening.OpeningInfo != null
                    && ((!hasKingStud
                    && !hasTrimmers) || tryToPlaceVirtualSegmentsOnMostInnerKing)
                    )
                {
                        // forceAddingCurveNoLimitShouldBeApplied above is false whenever no limit
                        // is set. The side lines come from the opening's geometry in FrameV, and
                        // everything below moves them.
                        var leftCurve =
                          fOpening.OpeningInfo.GetLeftLine(_frame.CommonWallFrameInfo.FrameV);
                        var rightCurve =
                            fOpening.OpeningInfo.GetRightLine(_frame.CommonWallFrameInfo.FrameV);

                        // Stays 0 when the opening has neither trimmers nor kings, and that 0 is
                        // what the bounds then carry in B.
                        double frontalOffsetBetween_lastKingBeam_and_firstTrimmerBeam = 0;
                        XYZ frameBottomToTopDirection = this._frameManager.DatumPlane.BottomToTop;

                        bool isTopCrippleDiagonallyPlace = false;
                        {

                            // Always true at this point because of the overrides, but the block
                            // still tests it.
                            if (applyBridging)
                            {
                                // Starts true, so without trimmers the king step below always
                                // runs.
                                bool placeGivenOpeningSideofOpeningGettingBridgeSegments = true;

                                // The opening's own HasTrimmers decides this step, not the cleared
                                // local, so existing trimmers still move the bound.
                                if (fOpening.HasTrimmers())
                                {
                                    // With trimmers present, the king offset below is added only
                                    // when forced by a limit or when not connecting to the
                                    // internal element. Otherwise the bound stops at the trimmer.
                                    placeGivenOpeningSideofOpeningGettingBridgeSegments = forceAddingCurveNoLimitShouldBeApplied || !connectToInternalTrimmerOrKingStud;


                                    // These widths belong to the trimmer nearest the opening on
                                    // each side.
                                    var leftFirstTrimmerBeamWidth =
                                    fOpening.GetMostInsideTrimmerElementsWidth(FrameSide.Left);
                                    var rightFirstTrimmerBeamWidth =
                                        fOpening.GetMostInsideTrimmerElementsWidth(FrameSide.Right);

                                    // By default the bound is moved out by half the innermost
                                    // trimmer width, which puts it on the trimmer's centre line.
                                    // Example: a trimmer 0.15 wide moves the bound 0.075 outward.
                                    double offfsetFromOpeninigLeft = leftFirstTrimmerBeamWidth / 2;
                                    double offfsetFromOpeninigRight = rightFirstTrimmerBeamWidth / 2;

                                    // Here the whole trimmer pack offset is used instead. This
                                    // happens when the bound must reach the kings, or when the
                                    // connection to the internal element is off.
                                    if ((forceAddingCurveNoLimitShouldBeApplied && fOpening.HasKingBeams()) || !connectToInternalTrimmerOrKingStud)
                                    {
                                        // Example: with force set, kings present and a left pack
                                        // offset of 0.3, the bound moves 0.3 out, and the king
                                        // pass-through below adds more.
                                        offfsetFromOpeninigLeft =
                                                    fOpening.TrimmerStudsManager.GetOffsetWidth(FrameSide.Left);
                                        offfsetFromOpeninigRight =
                                            fOpening.TrimmerStudsManager.GetOffsetWidth(FrameSide.Right);

                                        // With no king on this side, half of the outermost trimmer
                                        // is taken back off, so the bound ends on that trimmer's
                                        // centre line. Example: pack offset 0.3 and outer trimmer
                                        // 0.1 give 0.25.
                                        if (!fOpening.HasKingBeams(FrameSide.Left))
                                        {
                                            leftFirstTrimmerBeamWidth =
                                            fOpening.GetMostOutsideTrimmerElementsWidth(FrameSide.Left);
                                            offfsetFromOpeninigLeft =
                                                offfsetFromOpeninigLeft - leftFirstTrimmerBeamWidth / 2;
                                        }

                                        if (!fOpening.HasKingBeams(FrameSide.Right))
                                        {
                                            rightFirstTrimmerBeamWidth =
                                            fOpening.GetMostOutsideTrimmerElementsWidth(FrameSide.Right);
                                            offfsetFromOpeninigRight =
                                                offfsetFromOpeninigRight - rightFirstTrimmerBeamWidth / 2;
                                        }
                                    }

                                    // The left trimmer width is also stored for the right bound.
                                    // Both virtual bounds receive this same value as B.
                                    frontalOffsetBetween_lastKingBeam_and_firstTrimmerBeam =
                                    leftFirstTrimmerBeamWidth;

                                    // The left bound moves against the start-to-end direction and
                                    // the right bound moves along it, so both move away from the
                                    // opening.
                                    leftCurve =
                                        leftCurve
                                        .MoveLine(-_frameStartToEndDir * offfsetFromOpeninigLeft);

                                    // Example: an offset of 0.075 moves a left line at position
                                    // 2.0 along the start-to-end direction to 1.925. The right
                                    // line moves the opposite way by its own offset.
                                    rightCurve =
                                        rightCurve
                                        .MoveLine(_frameStartToEndDir * offfsetFromOpeninigRight);

                                    // When top cripples may not be crossed (diagonal cripples
                                    // without CrossDiagonalCrippleStuds, or vertical ones without
                                    // CrossVerticalCrippleStuds), the top end is raised by 50
                                    // along the frame's bottom-to-top direction. The bound then
                                    // reaches into the cripple zone and the protection box later
                                    // covers it.
                                    if ((fOpening.TopCrippleStudsManager.DiagonalPlacingCripple == true
                                        && !this._noggingInfo.CrossDiagonalCrippleStuds)
                                        || (fOpening.TopCrippleStudsManager.DiagonalPlacingCripple == false
                                        && !this._noggingInfo.CrossVerticalCrippleStuds)
                                        )
                                    {
                                        // Only end 1 is raised, so end 1 is taken as the top here.
                                        // End 0 keeps its place.
                                        leftCurve = LineUtils.NewLineBound(leftCurve.GetEndPoint(0),
                                        leftCurve.GetEndPoint(1) + frameBottomToTopDirection * 50);

                                        rightCurve = LineUtils.NewLineBound(rightCurve.GetEndPoint(0),
                                        rightCurve.GetEndPoint(1) + frameBottomToTopDirection * 50);

                                        isTopCrippleDiagonallyPlace = true;
                                    }
                                }

                                if (placeGivenOpeningSideofOpeningGettingBridgeSegments)
                                {
                                    // Here too, the opening's real HasKingBeams is tested, not the
                                    // cleared local.
                                    if (fOpening.HasKingBeams())
                                    {
                                        // GetKingPassTrough writes the out value for the left
                                        // side. The right-side call below overwrites it, so the
                                        // right king's value is the one that survives.
                                        var leftPassThough = fOpening.GetKingPassTrough(
                                            this._doc, FrameSide.Left,
                                            out frontalOffsetBetween_lastKingBeam_and_firstTrimmerBeam,
                                            connectToInternalTrimmerOrKingStud,
                                            this._frame);

                                        var rightPassThough = fOpening.GetKingPassTrough(
                                            this._doc, FrameSide.Right,
                                            out frontalOffsetBetween_lastKingBeam_and_firstTrimmerBeam,
                                            connectToInternalTrimmerOrKingStud,
                                            this._frame);




                                        // The king pass-through distance is added on top of any
                                        // trimmer offset already applied above.
                                        leftCurve =
                                            leftCurve
                                            .MoveLine(-_frameStartToEndDir * leftPassThough);

                                        // Example: a trimmer offset of 0.075 plus a king
                                        // pass-through of 0.2 gives a total outward move of 0.275.
                                        rightCurve =
                                            rightCurve
                                            .MoveLine(_frameStartToEndDir * rightPassThough);

                                        // This rise comes on top of the trimmer-step rise. With
                                        // both trimmers and kings present, the top is therefore
                                        // raised 100 in total.
                                        if ((fOpening.TopCrippleStudsManager.DiagonalPlacingCripple == true
                                            && !this._noggingInfo.CrossDiagonalCrippleStuds)
                                            || (fOpening.TopCrippleStudsManager.DiagonalPlacingCripple == false
                                            && !this._noggingInfo.CrossVerticalCrippleStuds)
                                            )
                                        {
                                            leftCurve = LineUtils.NewLineBound(leftCurve.GetEndPoint(0),
                                        leftCurve.GetEndPoint(1) + frameBottomToTopDirection * 50);

                                            rightCurve = LineUtils.NewLineBound(rightCurve.GetEndPoint(0),
                                        rightCurve.GetEndPoint(1) + frameBottomToTopDirection * 50);

                                            isTopCrippleDiagonallyPlace = true;
                                        }

                                    }
                                    else if (fOpening.HasTopTrimmers())
                                    {
                                        if ((fOpening.TopCrippleStudsManager.DiagonalPlacingCripple == true
                                                      && !this._noggingInfo.CrossDiagonalCrippleStuds)
                                                      || (fOpening.TopCrippleStudsManager.DiagonalPlacingCripple == false
                                                      && !this._noggingInfo.CrossVerticalCrippleStuds)
                                                      )
                                        {
                                            // With top trimmers but no kings, both bounds are
                                            // rebuilt from the first custom top trimmer. The
                                            // bottom end moves toward the opening by half the item
                                            // width plus its spacing. The top end moves by half
                                            // the left item width and is raised by 50.
                                            CustomTopBottomTrimmerStudManager customTrimmerManager
                                                    = new CustomTopBottomTrimmerStudManager(fOpening.TopTrimmerStudsManager,
                                                    fOpening.OpeningSettings.CustomTopTrimmerType,
                                                    _doc, _frame.GetCurrentLayerWidth(), _frame.CommonWallFrameInfo.FrameV);

                                            // Example: a left first-item dimension of 0.1 and a
                                            // spacing of 0.02 move the left bottom 0.07 along the
                                            // start-to-end direction, and its top 0.05 along it
                                            // and 50 up. The right side uses its own dimension and
                                            // spacing at the bottom, but the left dimension at the
                                            // top.
                                            var offsetLeft =
                                            customTrimmerManager.GetFirstItemDimension(FrameSide.Left);
                                            frontalOffsetBetween_lastKingBeam_and_firstTrimmerBeam =
                                            offsetLeft;

                                            leftCurve =
                                                LineUtils.NewLineBound(leftCurve
                                                .GetEndPoint(0)
                                                + _frameStartToEndDir
                                                * (customTrimmerManager.GetFirstItemDimension(FrameSide.Left) / 2
                                                + customTrimmerManager.GetFirstItemSpacing(FrameSide.Left)),
                                                leftCurve.GetEndPoint(1)
                                                + _frameStartToEndDir * offsetLeft / 2
                                                + frameBottomToTopDirection * 50
                                                );


                                            rightCurve =
                                                LineUtils.NewLineBound(rightCurve
                                                .GetEndPoint(0)
                                                + _frameStartToEndDir.Negate()
                                                * (customTrimmerManager.GetFirstItemDimension(FrameSide.Right) / 2
                                                + customTrimmerManager.GetFirstItemSpacing(FrameSide.Right)),
                                                rightCurve.GetEndPoint(1)
                                                + _frameStartToEndDir.Negate() * offsetLeft / 2
                                                + frameBottomToTopDirection * 50
                                                );

                                            isTopCrippleDiagonallyPlace = true;
                                        }
                                    }
                                }



                            }
                        }

                        // These are used only to read the header and sill heights and their
                        // segment directions.
                        var headerSill = new SharedSegmentAndHeader(fOpening, _doc, _frame);
                        var sillSill = new SharedSegmentAndSill(fOpening, _doc, _frame.CommonWallFrameInfo.FrameV,
                            _frame.GetCurrentLayerWidth());

                        // This is how far the bound's top rises past the opening: the opening's
                        // top offset plus the header height. If the header is sloped, the distance
                        // is converted from the header's direction to the vertical. Example:
                        // offset 0.1 and header 0.2 give 0.3 before conversion.
                        var topOffsetFromHeaderDimmensions =
                            fOpening.GetTopOffset(true)
                            + headerSill.GetHeaderHeight();


                        // The same for the bottom: the opening's bottom offset plus the sill
                        // height, pushed downward.
                        var bottomOffsetFromSillDimmensions =
                        fOpening.GetBottomOffset(true)
                            + sillSill.GetSillHeight();

                        // The header and sill directions are taken relative to the frame normal,
                        // and they decide whether the heights are converted for a sloped member.
                        var headerV = headerSill.Header.GetVectorOfSingleHeaderSegment(_frame.CommonWallFrameInfo.FrameV.Normal);

                        var sillV = sillSill.Sill.GetVectorOfSingleSillSegment(_frame.CommonWallFrameInfo.FrameV.Normal);
                        // A null vector means no single header segment direction was found. The
                        // distance is then used unconverted.
                        if (headerV != null)
                        {
                            topOffsetFromHeaderDimmensions =
                            topOffsetFromHeaderDimmensions.ConvertDistanceInSrcVectorToDistanceInDestVector(
                                headerV, frameBottomToTopDirection);
                        }

                        // The sill distance is converted against the bottom-to-top direction, so
                        // it matches the downward move of the start point.
                        if (sillV != null)
                        {
                            bottomOffsetFromSillDimmensions =
                            bottomOffsetFromSillDimmensions.ConvertDistanceInSrcVectorToDistanceInDestVector(
                                sillV, frameBottomToTopDirection.Negate());
                        }

                        var linePointLeftStart = leftCurve.GetEndPoint(0);
                        var linePointLeftEnd = leftCurve.GetEndPoint(1);

                        // Both points move only along the frame's bottom-to-top direction, so the
                        // bound keeps its place along the wall. Example: a sill offset of 0.05
                        // plus a sill height of 0.1 lowers the start by 0.15 when the sill is
                        // level.
                        linePointLeftStart += frameBottomToTopDirection.Negate() * bottomOffsetFromSillDimmensions;
                        linePointLeftEnd += frameBottomToTopDirection * topOffsetFromHeaderDimmensions;

                        var linePointRightStart = rightCurve.GetEndPoint(0);
                        var linePointRightEnd = rightCurve.GetEndPoint(1);

                        linePointRightStart += frameBottomToTopDirection.Negate() * bottomOffsetFromSillDimmensions;
                        linePointRightEnd += frameBottomToTopDirection * topOffsetFromHeaderDimmensions;

                        leftCurve = LineUtils.NewLineBound(linePointLeftStart, linePointLeftEnd);
                        rightCurve = LineUtils.NewLineBound(linePointRightStart, linePointRightEnd);

                        // When top cripples may not be crossed, the rectangle between the two
                        // bounds becomes a cripple protection box. The box uses fixed world axes
                        // (negative Y, positive X), not the frame directions.
                        if ((fOpening.TopCrippleStudsManager.DiagonalPlacingCripple == true
                                      && !this._noggingInfo.CrossDiagonalCrippleStuds)
                                      || (fOpening.TopCrippleStudsManager.DiagonalPlacingCripple == false
                                      && !this._noggingInfo.CrossVerticalCrippleStuds)
                                      )
                        {
                            // The box corners are the bound ends after the header and sill
                            // extension, before any lengthening or trimming.
                            OrientedXYZBox box = new OrientedXYZBox(leftCurve.GetEndPoint(0), leftCurve.GetEndPoint(1),
                        rightCurve.GetEndPoint(0), rightCurve.GetEndPoint(1),

                         new XYZ(0, -1, 0),
                         new XYZ(1, 0, 0),
                         false);

                            // The box goes to the cripple list for every opening that blocks
                            // crossing, whether or not bounds are emitted for it.
                            this.ProtectionBoxesCripples.Add(box);

                            // When snapping to the innermost king, the same box also blocks
                            // noggings as an opening protection.
                            if (tryToPlaceVirtualSegmentsOnMostInnerKing)
                            {
                                this.ProtectionBoxesOpenings.Add(box);
                            }
                        }


                        // With a placement limit, both bounds are lengthened by 50 at each end, so
                        // the intersection with the plates below finds a crossing even when the
                        // bound stops short of a plate.
                        if (_noggingInfo.Limits.PlacementLimits != NoggingPlacementLimits.NoLimits)
                        {
                        leftCurve = leftCurve.LengthenLine(50, 50);

                        rightCurve = rightCurve.LengthenLine(50, 50);
                        }



                        // Each end is trimmed to the first crossing with a bottom or top plate
                        // line. The flags record which ends were cut, so the pushed curves below
                        // can be treated the same way.
                        var lr = this.TryToLethneTheeseToTopBottom(ref leftCurve, ref rightCurve);

                        // The segments are created from the trimmed curves. Their curves are
                        // replaced again below, after the push.
                        VerticalFrameSegment leftSide =
                            new VerticalFrameSegment(leftCurve, 0, FrameSide.Left, studSymbol);

                        VerticalFrameSegment rightSide =
                            new VerticalFrameSegment(rightCurve, 0, FrameSide.Right, studSymbol);

                        // Each side's default manager gets one FramingBeam with only B set. It
                        // survives only if no manager is borrowed later, because borrowing
                        // replaces the whole manager.
                        leftSide.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam()
                        {
                            B = frontalOffsetBetween_lastKingBeam_and_firstTrimmerBeam
                        });

                        rightSide.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam()
                        {
                            B = frontalOffsetBetween_lastKingBeam_and_firstTrimmerBeam
                        });

                        // The bound curves are pushed outward again by the opening's own side
                        // offsets. The left one moves against the start-to-end direction and the
                        // right one along it.
                        var lC =
                            _frameManager.DatumPlane.GetCurvePushedAlongsideCurve(
                                leftSide.ProfileCurve.GetCurve(),
                                _frameStartToEndDir.Negate(),
                                fOpening.OpeningInfo.OffsetInfo.LeftOffset
                                ) as Autodesk.Revit.DB.Line;


                        // The cast gives null when the pushed curve is not a Line. Lengthening it
                        // below would then throw, and the method's catch ends this opening without
                        // bounds.
                        var rC =
                            _frameManager.DatumPlane.GetCurvePushedAlongsideCurve(
                                rightSide.ProfileCurve.GetCurve(),
                                _frameStartToEndDir,
                                fOpening.OpeningInfo.OffsetInfo.RightOffset
                                ) as Autodesk.Revit.DB.Line;

                        // Only the ends that were cut to a plate are lengthened by 50 again. The
                        // second plate trim below then finds the crossing, and ends that were not
                        // cut keep their length.
                        if (lr.LeftTopExtended || lr.LeftBottomExtended)
                        {
                            // Example: a left bound cut only at the bottom plate is lengthened 50
                            // at end 0 and 0 at end 1.
                            lC = lC.LengthenLine(lr.LeftBottomExtended == true ? 50 : 0,
                        (lr.LeftTopExtended == true ? 50 : 0));
                        }

                        if (lr.RightTopExtended || lr.RightBottomExtended)
                        {
                            rC = rC.LengthenLine(lr.RightBottomExtended == true ? 50 : 0,
                        (lr.RightTopExtended == true ? 50 : 0));
                        }

                        // The flags from this second trim are not kept.
                        TryToLethneTheeseToTopBottom(ref lC, ref rC);



                        // The pushed and trimmed curves replace the segment geometry. The
                        // FramingBeam B values set above stay as they were.
                        leftSide.ProfileCurve.SetCurve(lC);
                        rightSide.ProfileCurve.SetCurve(rC);

                        // Both sides carry the king tag in TMP_TAG and the trimmer tag in
                        // TMP_TAG2, whatever the opening actually has.
                        leftSide.TMP_TAG = GLOBAL_PARAMETERS.TMP_KING_TAG;
                        rightSide.TMP_TAG = GLOBAL_PARAMETERS.TMP_KING_TAG;

                        leftSide.TMP_TAG2 = GLOBAL_PARAMETERS.TMP_TRIMMER_TAG;
                        rightSide.TMP_TAG2 = GLOBAL_PARAMETERS.TMP_TRIMMER_TAG;

                        // The bounds are only returned when the flag is false. With it set (by
                        // argument or by a triangular opening), no virtual bounds are emitted for
                        // this opening. The boxes above are still added.
                        if (!dontAddVirtualSegmentForThisOpening)
                        {
                            // One try covers both managers and the TMP_TAG3 lines. The Add below
                            // is outside it, so bounds are still emitted when borrowing fails.
                            try
                            {
                                // When the bound was pushed past the kings, it borrows the first
                                // king segment's beam manager on each side. Otherwise it borrows a
                                // trimmer's: the last trimmer that has beams when not connecting
                                // internally, the first such trimmer when connecting.
                                if ((forceAddingCurveNoLimitShouldBeApplied
                                    || !connectToInternalTrimmerOrKingStud)
                                    && fOpening.HasKingBeams())
                                {
                                    // Segments[0] throws when a side has no king segments. The
                                    // catch then keeps the default managers and leaves TMP_TAG3
                                    // unset.
                                    leftSide.ProfileCurve.FramingBeamsMngr =
                                        fOpening.KingStudsManager.LeftStuds.Segments[0].ProfileCurve.FramingBeamsMngr;
                                    rightSide.ProfileCurve.FramingBeamsMngr =
                                        fOpening.KingStudsManager.RightStuds.Segments[0].ProfileCurve.FramingBeamsMngr;
                                }
                                else if (fOpening.HasTrimmers())
                                {
                                    if (!connectToInternalTrimmerOrKingStud)
                                    {
                                        // If no trimmer segment has framing beams, LastOrDefault
                                        // returns null and the member access throws. The catch
                                        // then leaves the default managers, and TMP_TAG3 is not
                                        // set for either side.
                                        leftSide.ProfileCurve.FramingBeamsMngr =
                                    fOpening.TrimmerStudsManager.GetLeftSegments().LastOrDefault(x => VerticalFrameSegment.HasFramingBeams(x)).ProfileCurve.FramingBeamsMngr;
                                        rightSide.ProfileCurve.FramingBeamsMngr =
                                    fOpening.TrimmerStudsManager.GetRightSegments().LastOrDefault(x => VerticalFrameSegment.HasFramingBeams(x)).ProfileCurve.FramingBeamsMngr;
                                    }
                                    else
                                    {
                                        // When connecting internally, the first trimmer with beams
                                        // is used. A null result throws into the same catch.
                                        leftSide.ProfileCurve.FramingBeamsMngr =
                                   fOpening.TrimmerStudsManager.GetLeftSegments().FirstOrDefault(x => VerticalFrameSegment.HasFramingBeams(x)).ProfileCurve.FramingBeamsMngr;

                                        rightSide.ProfileCurve.FramingBeamsMngr =
                                    fOpening.TrimmerStudsManager.GetRightSegments().FirstOrDefault(x => VerticalFrameSegment.HasFramingBeams(x)).ProfileCurve.FramingBeamsMngr;

                                    }
                                }
                                else if (fOpening.HasKingBeams())
                                {
                                    // Reached only when the opening has kings but no trimmers and
                                    // the first branch did not apply, which means connecting
                                    // internally without a forced limit.
                                    leftSide.ProfileCurve.FramingBeamsMngr =
                                        fOpening.KingStudsManager.LeftStuds.Segments[0].ProfileCurve.FramingBeamsMngr;
                                    rightSide.ProfileCurve.FramingBeamsMngr =
                                        fOpening.KingStudsManager.RightStuds.Segments[0].ProfileCurve.FramingBeamsMngr;
                                }
                                else if (fOpening.HasTopTrimmers())
                                {
                                    // Top trimmers are the last option. When none of these are
                                    // present, the default manager holding B stays.
                                    leftSide.ProfileCurve.FramingBeamsMngr =
                                        fOpening.TopTrimmerStudsManager.LeftStuds.Segments[0].ProfileCurve.FramingBeamsMngr;
                                    rightSide.ProfileCurve.FramingBeamsMngr =
                                        fOpening.TopTrimmerStudsManager.RightStuds.Segments[0].ProfileCurve.FramingBeamsMngr;
                                }

                                // Set only when a managers assignment above did not throw.
                                leftSide.TMP_TAG3 = "DONT_USE_LC";
                                rightSide.TMP_TAG3 = "DONT_USE_LC";
                            }
                            catch
                            {
                            }

                            // Both tuples carry the opening UID, with a null join UID.
                            var opnUid = fOpening.OpeningInfo.OpeningUID;

                            verticalBounds.Add(new VerticalOpeningNoggingBounds
                            {
                                Left = new Tuple<VerticalFrameSegment, string, string>(
                                leftSide, opnUid, null),
                                Right = new Tuple<VerticalFrameSegment, string, string>(
                                rightSide, opnUid, null)
                            });

                        }

                }
            }
            catch
            {
            }

            // After the overrides this is true. It equals the caller's value only if an exception
            // came before them.
            return applyBridging;
        }

        /// <summary>
        /// Works on each single opening inside a join. It finds the trimmer and king managers on
        /// each side and offsets the opening's side lines through AddOpeningVerticalsLeft and
        /// AddOpeningVerticalsRight. It extends them by the sill and header heights of the first
        /// and last shared segments, lengthens them under limits, trims them once to the plates and
        /// emits bounds with both UIDs.
        /// </summary>
        private void AddOpeningVerticalsKingOrTrimmerJoinedOpening(bool applyBridging, FamilySymbol studSymbol,
            FrameOpening frameOpening, bool connectToInternalTrimmerOrKingStud,
            out List<VerticalOpeningNoggingBounds> verticalBounds)
        {
            // Assigned first, so the out value is a list even when the try fails at once.
            verticalBounds = new List<VerticalOpeningNoggingBounds>();

            try
            {
                // The join version keeps its own local copy, so the instance field is never
                // changed here.
                bool tryToPlaceVirtualSegmentsOnMostInnerKing = this.dontAddVirtualSegmentWhenOpeningHasNoKingOrTrimmers;

                // Snapping to the innermost king happens only without bridging and without
                // placement limits. The single-opening path forces it more broadly.
                if (!applyBridging
                    && _noggingInfo.Limits.PlacementLimits == NoggingPlacementLimits.NoLimits)
                {
                    tryToPlaceVirtualSegmentsOnMostInnerKing = true;
                }

                // This value is passed into the parameter named
                // tryToPlaceVirtualSegmentsOnMostInnerKing of AddOpeningVerticalsLeft and
                // AddOpeningVerticalsRight. Inside those helpers it therefore means that a limit
                // is set and snapping is off.
                bool forceAddingCurveNoLimitShouldBeApplied = _noggingInfo.Limits.PlacementLimits != NoggingPlacementLimits.NoLimits && !tryToPlaceVirtualSegmentsOnMostInnerKing;

        var jOpening = frameOpening.JoinedOpening;

                // Cripple protection boxes are added once for the whole join, before the
                // per-opening loop.
                this.AddDiagonalProtectionBoxes(jOpening, tryToPlaceVirtualSegmentsOnMostInnerKing);

                // Index i is also passed to GetLeftRightTrimmersOrKingsOfSingleOpening, so it must
                // follow the order of OpeningsInJoin.
                for (int i = 0; i < jOpening.OpeningsInJoin.Count; i++)
                {

                    var frOpening = jOpening.OpeningsInJoin[i];

                    // A single opening without OpeningInfo is skipped without bounds, and the loop
                    // continues.
                    if (frOpening.OpeningInfo != null)
                    {
                        var openingUid = frOpening.OpeningInfo.OpeningUID;

                        // This call also adds a middle protection box for each in-between trimmer,
                        // through the callback.
                        var leftRightTrimmerKings =
                            jOpening.GetLeftRightTrimmersOrKingsOfSingleOpening(
                                i,
                                this.AddMiddleProtectionBox,
                                _doc, _frame);


                        // First() throws if a trimmer manager has no left segments. The outer
                        // catch then skips this opening and every opening after it in the join.
                        var leftCurveTrimmerStuds =
                            leftRightTrimmerKings.LeftTrimmerManager.LeftStuds.Segments.First().ProfileCurve.GetLine();

                        // The right one reads the right manager's LeftStuds. A throw in either of
                        // these reads ends the loop, as it does for the left.
                        var rightCurveTrimmerStuds =
                            leftRightTrimmerKings.RightTrimmerManager.LeftStuds.Segments.First().ProfileCurve.GetLine();

                        // Each single opening's own side lines are the starting point, not the
                        // outer sides of the join.
                        var leftCurve =
                            frOpening.OpeningInfo.GetLeftLine(_frame.CommonWallFrameInfo.FrameV);

                        var rightCurve =
                            frOpening.OpeningInfo.GetRightLine(_frame.CommonWallFrameInfo.FrameV);

                        XYZ frameBottomToTopDirection = this._frameManager.DatumPlane.BottomToTop;

                        // Both offsets start at 0, which is the value returned as B when a side
                        // has neither trimmers nor kings.
                        double leftOffset = 0;
                        double rightOffset = 0;

                        // When a main trimmer manager is present it takes priority over the plain
                        // trimmer manager for the offset.
                        if (leftRightTrimmerKings.LeftMainTrimmerStudsManager != null)
                        {
                            // Each side helper moves the curve in place through ref and returns
                            // the value stored in B for that side.
                            leftOffset =
                                AddOpeningVerticalsLeft(
                                    leftRightTrimmerKings.LeftMainTrimmerStudsManager,
                                    leftRightTrimmerKings.LeftKingManager,
                                    forceAddingCurveNoLimitShouldBeApplied,
                                    connectToInternalTrimmerOrKingStud, frameBottomToTopDirection, ref leftCurve,
                                    frOpening.TopCrippleStudsManager);
                        }
                        else
                        {
                            leftOffset =
                                AddOpeningVerticalsLeft(
                                    leftRightTrimmerKings.LeftTrimmerManager,
                                    leftRightTrimmerKings.LeftKingManager,
                                    forceAddingCurveNoLimitShouldBeApplied,
                                    connectToInternalTrimmerOrKingStud, frameBottomToTopDirection, ref leftCurve,
                                    frOpening.TopCrippleStudsManager);
                        }

                        // The right side picks between the main and plain trimmer managers on its
                        // own, so the two sides can use different kinds of manager.
                        if (leftRightTrimmerKings.RightMainTrimmerStudsManager != null)
                        {
                            rightOffset =
                                this.AddOpeningVerticalsRight(
                                    leftRightTrimmerKings.RightMainTrimmerStudsManager,
                                    leftRightTrimmerKings.RightKingManager,
                                    forceAddingCurveNoLimitShouldBeApplied,
                                    connectToInternalTrimmerOrKingStud, frameBottomToTopDirection, ref rightCurve,
                                    frOpening.TopCrippleStudsManager);
                        }
                        else
                        {
                            rightOffset =
                                    this.AddOpeningVerticalsRight(
                                        leftRightTrimmerKings.RightTrimmerManager,
                                        leftRightTrimmerKings.RightKingManager,
                                       forceAddingCurveNoLimitShouldBeApplied,
                                       connectToInternalTrimmerOrKingStud, frameBottomToTopDirection, ref rightCurve,
                                  frOpening.TopCrippleStudsManager);
                        }


                        var lpointStart = leftCurve.GetEndPoint(0);
                        var lpointEnd = leftCurve.GetEndPoint(1);

                        // The bottom of the left bound uses the first sill and header segment
                        // shared with this opening, and the right bound uses the last. With a
                        // single shared segment, both sides use the same one. If nothing is
                        // shared, First() throws and the rest of the join is skipped.
                        var headerSill = jOpening.SillPool.SharedSegments.FindAll(
                                            x => x.SharedSegment.SharedSegment.SharedBetween.Contains(openingUid)).First();

                        // The first shared header is used for the left side. The right side
                        // reassigns it to the last one below.
                        var orderedSingleHeader = jOpening.HeaderPool.SharedSegments.FindAll(
                                            x => x.SharedSegment.SharedSegment.SharedBetween.Contains(openingUid)).First();


                        // The sill height comes from the shared sill segment, so two single
                        // openings that share one sill use the same height.
                        var bottomOffsetFromSillDimmensions =
                            frOpening.GetBottomOffset(true)
                            + headerSill.GetSillHeight();

                        var topOffsetFromHeaderDimmensions =
                            frOpening.GetTopOffset(true)
                            + orderedSingleHeader.GetHeaderHeight();

                        var headerV = orderedSingleHeader.Header
                            .GetVectorOfSingleHeaderSegment(
                                _frame.CommonWallFrameInfo.FrameV.Normal);

                        var sillV = headerSill.Sill
                            .GetVectorOfSingleSillSegment(
                                _frame.CommonWallFrameInfo.FrameV.Normal);


                        if (headerV != null)
                        {
                            topOffsetFromHeaderDimmensions =
                            topOffsetFromHeaderDimmensions.ConvertDistanceInSrcVectorToDistanceInDestVector(
                                headerV, frameBottomToTopDirection);
                        }

                        if (sillV != null)
                        {
                            bottomOffsetFromSillDimmensions =
                            bottomOffsetFromSillDimmensions.ConvertDistanceInSrcVectorToDistanceInDestVector(
                                sillV, frameBottomToTopDirection.Negate());
                        }

                        // The left bound's points move now, using the first shared segments,
                        // before the variables are reused for the right side.
                        lpointStart += frameBottomToTopDirection.Negate() * bottomOffsetFromSillDimmensions;
                        lpointEnd += frameBottomToTopDirection * topOffsetFromHeaderDimmensions;

                        var rpointStart = rightCurve.GetEndPoint(0);
                        var rpointEnd = rightCurve.GetEndPoint(1);

                        // These are reassigned to the last shared segment so the right side
                        // follows the header and sill at the opening's right end.
                        orderedSingleHeader = jOpening.HeaderPool.SharedSegments.FindAll(
                                            x => x.SharedSegment.SharedSegment.SharedBetween.Contains(openingUid)).Last();

                        headerSill = jOpening.SillPool.SharedSegments.FindAll(
                                            x => x.SharedSegment.SharedSegment.SharedBetween.Contains(openingUid)).Last();

                        // Recomputed from the last shared segments. With only one shared segment
                        // these values equal the left side's.
                        bottomOffsetFromSillDimmensions =
                            frOpening.GetBottomOffset(true)
                            + headerSill.GetSillHeight();

                        topOffsetFromHeaderDimmensions =
                            frOpening.GetTopOffset(true)
                            + orderedSingleHeader.GetHeaderHeight();

                        headerV = orderedSingleHeader.Header
                            .GetVectorOfSingleHeaderSegment(
                                _frame.CommonWallFrameInfo.FrameV.Normal);

                        sillV = headerSill.Sill
                            .GetVectorOfSingleSillSegment(
                                _frame.CommonWallFrameInfo.FrameV.Normal);


                        if (headerV != null)
                        {
                            topOffsetFromHeaderDimmensions =
                            topOffsetFromHeaderDimmensions.ConvertDistanceInSrcVectorToDistanceInDestVector(
                                headerV, frameBottomToTopDirection);
                        }

                        if (sillV != null)
                        {
                            bottomOffsetFromSillDimmensions =
                            bottomOffsetFromSillDimmensions.ConvertDistanceInSrcVectorToDistanceInDestVector(
                                sillV, frameBottomToTopDirection.Negate());
                        }

                        rpointStart += frameBottomToTopDirection.Negate() * bottomOffsetFromSillDimmensions;
                        rpointEnd += frameBottomToTopDirection * topOffsetFromHeaderDimmensions;

                        leftCurve = LineUtils.NewLineBound(lpointStart, lpointEnd);
                        rightCurve = LineUtils.NewLineBound(rpointStart, rpointEnd);

                        // Only a side that has a king manager is lengthened. A side without one
                        // keeps its length, so the plate trim below may leave it short of the
                        // plates.
                        if (_noggingInfo.Limits.PlacementLimits != NoggingPlacementLimits.NoLimits)
                        {
                            if (leftRightTrimmerKings.LeftKingManager != null)
                            {
                                leftCurve = leftCurve.LengthenLine(50, 50);
                            }

                            if (leftRightTrimmerKings.RightKingManager != null)
                            {
                                rightCurve = rightCurve.LengthenLine(50, 50);
                            }
                        }



                        // Only one trim is done here. There is no push by the opening's side
                        // offsets as in the single-opening path.
                        this.TryToLethneTheeseToTopBottom(ref leftCurve, ref rightCurve);


                        VerticalFrameSegment leftSide =
                            new VerticalFrameSegment(leftCurve, 0, FrameSide.Left, studSymbol);

                        VerticalFrameSegment rightSide =
                            new VerticalFrameSegment(rightCurve, 0, FrameSide.Right, studSymbol);


                        // Each side carries its own offset as B, unlike the single-opening path
                        // where both carry the left trimmer width.
                        var leftFramingBeam = new FramingBeam()
                        {
                            B = leftOffset
                        };

                        leftSide.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(leftFramingBeam);

                        var rightFramingBeam = new FramingBeam()
                        {
                            B = rightOffset
                        };

                        rightSide.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(rightFramingBeam);
                        // Tags match the single-opening path: the king tag in TMP_TAG and the
                        // trimmer tag in TMP_TAG2.
                        leftSide.TMP_TAG = GLOBAL_PARAMETERS.TMP_KING_TAG;
                        rightSide.TMP_TAG = GLOBAL_PARAMETERS.TMP_KING_TAG;

                        leftSide.TMP_TAG2 = GLOBAL_PARAMETERS.TMP_TRIMMER_TAG;
                        rightSide.TMP_TAG2 = GLOBAL_PARAMETERS.TMP_TRIMMER_TAG;

                        // Unlike the single-opening path, the instance field is read directly
                        // here, so a triangular profile does not suppress bounds inside a join.
                        if (!dontAddVirtualSegmentWhenOpeningHasNoKingOrTrimmers)
                        {
                            try
                            {
                                // This follows the same order as for single openings: king
                                // manager, then trimmer (last or first with beams), then king
                                // manager again. Both sides read LeftStuds or GetLeftSegments,
                                // because each manager here describes one side only.
                                if ((forceAddingCurveNoLimitShouldBeApplied || !connectToInternalTrimmerOrKingStud)
                                    && leftRightTrimmerKings.LeftKingManager != null
                                    && leftRightTrimmerKings.LeftKingManager.HasCount())
                                {
                                    // Each one-side manager lists its studs under LeftStuds.
                                    // Segments[0] throws when that list is empty, and the catch
                                    // keeps the default managers.
                                    leftSide.ProfileCurve.FramingBeamsMngr =
                                        leftRightTrimmerKings.LeftKingManager.KingStudManager.LeftStuds.Segments[0].ProfileCurve.FramingBeamsMngr;
                                }
                                else if (leftRightTrimmerKings.LeftTrimmerManager.HasTrimmers())
                                {
                                    if (!connectToInternalTrimmerOrKingStud)
                                    {
                                        leftSide.ProfileCurve.FramingBeamsMngr =
                                    leftRightTrimmerKings.LeftTrimmerManager.GetLeftSegments().LastOrDefault(x => VerticalFrameSegment.HasFramingBeams(x)).ProfileCurve.FramingBeamsMngr;
                                    }
                                    else
                                    {
                                        leftSide.ProfileCurve.FramingBeamsMngr =
                                   leftRightTrimmerKings.LeftTrimmerManager.GetLeftSegments().FirstOrDefault(x => VerticalFrameSegment.HasFramingBeams(x)).ProfileCurve.FramingBeamsMngr;

                                    }
                                }
                                else if (leftRightTrimmerKings.LeftKingManager != null
                                    && leftRightTrimmerKings.LeftKingManager.HasCount())
                                {
                                    leftSide.ProfileCurve.FramingBeamsMngr =
                                        leftRightTrimmerKings.LeftKingManager.KingStudManager.LeftStuds.Segments[0].ProfileCurve.FramingBeamsMngr;
                                }

                                // The right side follows the same order with the right managers.
                                // One try covers both sides, so a throw on the left also skips the
                                // right assignment.
                                if ((forceAddingCurveNoLimitShouldBeApplied || !connectToInternalTrimmerOrKingStud)
                                    && leftRightTrimmerKings.RightKingManager != null
                                    && leftRightTrimmerKings.RightKingManager.HasCount())
                                {
                                    rightSide.ProfileCurve.FramingBeamsMngr =
                                        leftRightTrimmerKings.RightKingManager.KingStudManager.LeftStuds.Segments[0].ProfileCurve.FramingBeamsMngr;
                                }
                                else if (leftRightTrimmerKings.RightTrimmerManager.HasTrimmers())
                                {
                                    if (!connectToInternalTrimmerOrKingStud)
                                    {
                                        rightSide.ProfileCurve.FramingBeamsMngr =
                                    leftRightTrimmerKings.RightTrimmerManager.GetLeftSegments().LastOrDefault(x => VerticalFrameSegment.HasFramingBeams(x)).ProfileCurve.FramingBeamsMngr;
                                    }
                                    else
                                    {
                                        rightSide.ProfileCurve.FramingBeamsMngr =
                                   leftRightTrimmerKings.RightTrimmerManager.GetLeftSegments().FirstOrDefault(x => VerticalFrameSegment.HasFramingBeams(x)).ProfileCurve.FramingBeamsMngr;

                                    }
                                }
                                else if (leftRightTrimmerKings.RightKingManager != null
                                    && leftRightTrimmerKings.RightKingManager.HasCount())
                                {
                                    rightSide.ProfileCurve.FramingBeamsMngr =
                                        leftRightTrimmerKings.RightKingManager.KingStudManager.LeftStuds.Segments[0].ProfileCurve.FramingBeamsMngr;
                                }

                                leftSide.TMP_TAG3 = "DONT_USE_LC";
                                rightSide.TMP_TAG3 = "DONT_USE_LC";
                            }
                            catch
                            {
                            }

                            // Both bound tuples carry the single opening's UID and the join's UID.
                            verticalBounds.Add(new VerticalOpeningNoggingBounds
                            {
                                Left = new Tuple<VerticalFrameSegment, string, string>(
                                leftSide, openingUid,
                                jOpening.OpeningUid),
                                Right = new Tuple<VerticalFrameSegment, string, string>(
                                rightSide, openingUid,
                                jOpening.OpeningUid)
                            });
                        }

                    }

                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Each blocked cripple gets a strip 50 high. It starts at the start point of its first
        /// segment and runs along the start-to-end direction for the cripple's length. Example: a
        /// length of 1.2 gives a 1.2 by 50 strip.
        /// </summary>
        private void AddDiagonalProtectionBoxes(JoinedFrameOpening joinedOpening, bool addOnlyDiagonalProtectionBox)
        {
            try
            {
                // Each top cripple manager of the join is checked against its own diagonal flag.
                foreach (var cripple in joinedOpening.TopCrippleManagers)
                {
                    // A strip is added only when that cripple type may not be crossed.
                    if ((cripple.DiagonalPlacingCripple == true && !this._noggingInfo.CrossDiagonalCrippleStuds)
                        || (cripple.DiagonalPlacingCripple == false && !this._noggingInfo.CrossVerticalCrippleStuds)
                        )
                    {
                        // FirstOrDefault gives null for a cripple with no segments, and the member
                        // access then throws. The catch ends the loop for all remaining cripples.
                        var studCurve = cripple.GetAllSegments().FirstOrDefault().ProfileCurve.GetLine();

                        var left = studCurve.GetEndPoint(0);
                        var right = left + _frameStartToEndDir * cripple.Length;

                        // The corners here are the two base points, then the same two points
                        // raised 50. The bound boxes elsewhere list the left side's two ends first
                        // instead.
                        var box = new OrientedXYZBox(left, right,
                            left + _frameBottomToTopDirection * 50,
                            right + _frameBottomToTopDirection * 50,

                             new XYZ(0, -1, 0),
                             new XYZ(1, 0, 0),
                             false);

                        this.ProtectionBoxesCripples.Add(box);

                        // The caller passes its snapping flag here. When bounds are snapped to the
                        // innermost king, the strip therefore also blocks noggings.
                        if (addOnlyDiagonalProtectionBox)
                        {
                            this.ProtectionBoxesOpenings.Add(box);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The box spans from the first middle trimmer's start, pushed left by the gap width, to
        /// its end, pushed right by the same width. The recorded in-between gap width replaces the
        /// trimmer width when one is found.
        /// </summary>
        private void AddMiddleProtectionBox(InBetweenTrimmers inBetweenTrimmers,
            JoinedFrameOpening jOpening)
        {
            try
            {
                if (inBetweenTrimmers.Middle.HasTrimmers())
                {
                    var line =
                        inBetweenTrimmers.Middle.LeftStuds.Segments.First().ProfileCurve.GetLine();

                    // The middle trimmer's left width is the default, used when no recorded gap is
                    // found.
                    var width = inBetweenTrimmers.Middle.GetWidthLeft();

                    try
                    {
                        var inBetweenSegment =
                            jOpening.InBetweens.InBetweens.Find(x => x.Uid == inBetweenTrimmers.Uid);

                        if (inBetweenSegment != null)
                        {
                            width = inBetweenSegment.InBetween.GapWidth;
                        }
                    }
                    catch
                    {
                    }


                    // Example: a gap width of 0.2 moves the start point 0.2 toward the frame start
                    // and the end point 0.2 toward the frame end.
                    var left = line.GetEndPoint(0) + _frameStartToEndDir.Negate() * width;
                    var right = line.GetEndPoint(1) + _frameStartToEndDir * width;

                    // Corners are repeated, so the box is flat along the frame's height and covers
                    // only the band between the two points.
                    OrientedXYZBox box = new OrientedXYZBox(left, right,
                        left, right,
                        new XYZ(0, -1, 0),
                        new XYZ(1, 0, 0),
                        false);

                    // The box is marked with this fixed UID string instead of an opening UID.
                    box.OpeningUID = "--JoinedOpeningMiddleProtecttionBox--";

                    this.ProtectionBoxesOpenings.Add(box);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Moves one join side's left bound outward past the trimmers and kings on that side. It
        /// raises the top when cripples may not be crossed and returns the value that becomes B.
        /// </summary>
        private double AddOpeningVerticalsLeft(
            SingleTrimmerStudManager leftTrimmerManager,
            CustomJoinKingStudManager leftKingManager,
            bool tryToPlaceVirtualSegmentsOnMostInnerKing,
            bool connectToInternalTrimmerOrKingStud,
            XYZ frameBottomToTopDirection,
            ref Line leftCurve,
            CrippleStudManager topCrippleStudsManager)
        {
            // This value is returned and becomes B on the virtual bound. It holds the first
            // trimmer width, or the king pass-through value when kings are applied.
            double frontalOffsetBetween_lastKingBeam_and_firstTrimmerBeam = 0;
            // Starts true, so without trimmers the king step runs whenever the king manager has
            // studs.
            bool placeGivenOpeningSideofOpeningGettingBridgeSegments = true;


            if (leftTrimmerManager.HasTrimmers())
            {
                // The parameter here receives forceAddingCurveNoLimitShouldBeApplied from the join
                // path. The king offset below is added only when forced or when not connecting
                // internally.
                placeGivenOpeningSideofOpeningGettingBridgeSegments =
                                tryToPlaceVirtualSegmentsOnMostInnerKing || !connectToInternalTrimmerOrKingStud;

                // The single-opening path asks the opening for its innermost trimmer, while this
                // reads the manager's first item.
                var leftFirstTrimmerBeamWidth = leftTrimmerManager.GetFirstItemDimension(FrameSide.Left);

                // Half the first trimmer width puts the bound on that trimmer's centre line.
                // Example: width 0.1 gives 0.05.
                double offfsetFromOpeninigLeft = leftFirstTrimmerBeamWidth / 2;

                // && binds before ||, so the test is (forced and kings present) or not connecting
                // internally. Example: connecting internally with no limit keeps the half-width
                // offset.
                if (tryToPlaceVirtualSegmentsOnMostInnerKing && leftKingManager != null && leftKingManager.HasCount()
                    || !connectToInternalTrimmerOrKingStud)
                {
                    // Example: a pack offset of 0.3 with no kings and a last item 0.1 wide gives
                    // 0.25.
                    offfsetFromOpeninigLeft =
                        leftTrimmerManager.GetOffsetWidth(FrameSide.Left);

                    // With no kings, half of the last trimmer is removed from the full pack
                    // offset, so the bound sits on the last trimmer's centre line.
                    if (leftKingManager == null || !leftKingManager.HasCount())
                    {
                        leftFirstTrimmerBeamWidth =
                        leftTrimmerManager.GetLastItemDimension(FrameSide.Left);
                        offfsetFromOpeninigLeft =
                            offfsetFromOpeninigLeft - leftFirstTrimmerBeamWidth / 2;
                    }
                }

                frontalOffsetBetween_lastKingBeam_and_firstTrimmerBeam =
                  leftFirstTrimmerBeamWidth;

                // Both ends are moved by the same amount, so the bound stays parallel to the
                // opening side.
                leftCurve = LineUtils.NewLineBound(leftCurve
                    .GetEndPoint(0) + _frameStartToEndDir.Negate() * offfsetFromOpeninigLeft,
                    leftCurve.GetEndPoint(1) + _frameStartToEndDir.Negate() * offfsetFromOpeninigLeft);

                // When top cripples may not be crossed, the top end is raised 50 along the frame's
                // bottom-to-top direction.
                if ((topCrippleStudsManager.DiagonalPlacingCripple == true
                   && !this._noggingInfo.CrossDiagonalCrippleStuds)
                   || (topCrippleStudsManager.DiagonalPlacingCripple == false
                   && !this._noggingInfo.CrossVerticalCrippleStuds)
                   )
                {
                    leftCurve = LineUtils.NewLineBound(leftCurve.GetEndPoint(0),
                    leftCurve.GetEndPoint(1) + frameBottomToTopDirection * 50);
                }
            }

            // Kings are used when they have studs, unless trimmers exist and the bound is meant to
            // stop at the internal trimmer.
            if (placeGivenOpeningSideofOpeningGettingBridgeSegments
                && leftKingManager != null && leftKingManager.HasCount())
            {
                // The out value overwrites the trimmer width stored above, so kings take priority
                // for B.
                var left = FrameOpening.GetKingPassTrough(leftKingManager,
                    FrameSide.Left, this._doc,
                    out frontalOffsetBetween_lastKingBeam_and_firstTrimmerBeam,
                    connectToInternalTrimmerOrKingStud);

                // The king offset is added on top of any trimmer offset already applied.
                leftCurve = LineUtils.NewLineBound(leftCurve
                    .GetEndPoint(0) + _frameStartToEndDir.Negate() * left,
                    leftCurve.GetEndPoint(1) + _frameStartToEndDir.Negate() * left);

                if ((topCrippleStudsManager.DiagonalPlacingCripple == true
                    && !this._noggingInfo.CrossDiagonalCrippleStuds)
                    || (topCrippleStudsManager.DiagonalPlacingCripple == false
                    && !this._noggingInfo.CrossVerticalCrippleStuds)
                    )
                {
                    // This may raise the top end a second time. With both trimmers and kings
                    // present, the total rise is 100.
                    leftCurve = LineUtils.NewLineBound(leftCurve.GetEndPoint(0),
                    leftCurve.GetEndPoint(1) + frameBottomToTopDirection * 50);

                }
            }

            // Returns 0 when this side has neither trimmers nor kings, and the curve is then left
            // unchanged.
            return frontalOffsetBetween_lastKingBeam_and_firstTrimmerBeam;
        }

        private double AddOpeningVerticalsRight(
            SingleTrimmerStudManager rightTrimmerManager,
            CustomJoinKingStudManager rightKingManager,
            bool tryToPlaceVirtualSegmentsOnMostInnerKing,
            bool connectToInternalTrimmerOrKingStud,
            XYZ frameBottomToTopDirection,
            ref Line rightCurve,
            CrippleStudManager topCrippleStudsManager)
        {
            // Mirror of AddOpeningVerticalsLeft. Offsets are applied along the start-to-end
            // direction instead of against it.
            double frontalOffsetBetween_lastKingBeam_and_firstTrimmerBeam = 0;

            bool placeGivenOpeningSideofOpeningGettingBridgeSegments = true;


            if (rightTrimmerManager.HasTrimmers())
            {

                placeGivenOpeningSideofOpeningGettingBridgeSegments =
                    tryToPlaceVirtualSegmentsOnMostInnerKing || !connectToInternalTrimmerOrKingStud;

                var rightFirstTrimmerBeamWidth = rightTrimmerManager.GetFirstItemDimension(FrameSide.Right);

                double offfsetFromOpeninigRight = rightFirstTrimmerBeamWidth / 2;

                // The grouping is written out with parentheses here, and it is the same as on the
                // left side.
                if ((tryToPlaceVirtualSegmentsOnMostInnerKing && rightKingManager != null && rightKingManager.HasCount())
                     || !connectToInternalTrimmerOrKingStud)
                {
                    offfsetFromOpeninigRight = rightTrimmerManager
                        .GetOffsetWidth(FrameSide.Right);



                    if (rightKingManager == null || !rightKingManager.HasCount())
                    {
                        rightFirstTrimmerBeamWidth =
                       rightTrimmerManager.GetLastItemDimension(FrameSide.Right);
                        offfsetFromOpeninigRight =
                            offfsetFromOpeninigRight - rightFirstTrimmerBeamWidth / 2;
                    }


                }

                frontalOffsetBetween_lastKingBeam_and_firstTrimmerBeam =
               rightFirstTrimmerBeamWidth;

                rightCurve = LineUtils.NewLineBound(rightCurve
                .GetEndPoint(0) + _frameStartToEndDir * offfsetFromOpeninigRight,
                rightCurve.GetEndPoint(1) + _frameStartToEndDir * offfsetFromOpeninigRight);

                if ((topCrippleStudsManager.DiagonalPlacingCripple == true
                   && !this._noggingInfo.CrossDiagonalCrippleStuds)
                   || (topCrippleStudsManager.DiagonalPlacingCripple == false
                   && !this._noggingInfo.CrossVerticalCrippleStuds)
                   )
                {
                    rightCurve = LineUtils.NewLineBound(rightCurve.GetEndPoint(0),
                    rightCurve.GetEndPoint(1) + frameBottomToTopDirection * 50);
                }
            }

            if (placeGivenOpeningSideofOpeningGettingBridgeSegments &&
                rightKingManager != null && rightKingManager.HasCount())
            {
                // GetKingPassTrough overwrites the trimmer width in the out value, so B comes from
                // the kings whenever they are applied.
                var right = FrameOpening.GetKingPassTrough(rightKingManager,
                    FrameSide.Right, this._doc,
                    out frontalOffsetBetween_lastKingBeam_and_firstTrimmerBeam,
                    connectToInternalTrimmerOrKingStud);

                rightCurve = LineUtils.NewLineBound(rightCurve
                    .GetEndPoint(0) + _frameStartToEndDir * right,
                    rightCurve.GetEndPoint(1) + _frameStartToEndDir * right);

                if ((topCrippleStudsManager.DiagonalPlacingCripple == true
                    && !this._noggingInfo.CrossDiagonalCrippleStuds)
                    || (topCrippleStudsManager.DiagonalPlacingCripple == false
                    && !this._noggingInfo.CrossVerticalCrippleStuds)
                    )
                {
                    // As on the left, this can add a second 50 on top of the trimmer step.
                    rightCurve = LineUtils.NewLineBound(rightCurve.GetEndPoint(0),
                    rightCurve.GetEndPoint(1) + frameBottomToTopDirection * 50);

                }
            }

            // A right side with no trimmers and no kings keeps its curve and returns 0.
            return frontalOffsetBetween_lastKingBeam_and_firstTrimmerBeam;
        }

        /// <summary>
        /// Adds T-junction verticals to VerticalsAndOpenings with the T-join tag and no opening
        /// UIDs. With a layer gap and no beams, two virtual lines stand in; otherwise each placed
        /// beam that faces along the wall becomes a vertical. There is no catch here, so an
        /// exception reaches Init and stops the later vertical steps.
        /// </summary>
        private void AddTJoin(
            bool applyBridging,
            XYZ startToEndDir)
        {
            if (_frame.TJoinsManger != null && _frame.TJoinsManger.TJoins != null)
            {
                foreach (TJoinInfo tJoin in _frame.TJoinsManger.TJoins)
                {
                    if (tJoin != null && tJoin.CenterSegment != null)
                    {

                        // With bridging, only T-junctions that have a layer gap are used.
                        bool isAllowed = tJoin.LayerGap != null || !applyBridging;

                        // Beams get their own single-beam manager when separate T beams are wanted
                        // or when there is a gap. Otherwise they share the centre segment's
                        // manager.
                        bool isNotCopy = this.ADD_SEPARATE_T_BEAMS || tJoin.LayerGap != null;

                        if (isAllowed)
                        {
                            // GetAllBeams resolves the centre segment's placed beams in the
                            // document.
                            var families =
                                        tJoin.CenterSegment.GetAllBeams(this._doc);

                            // A gap with no beams gets two virtual verticals, one on each side of
                            // the split plane at half the split offset, each 100 long around the
                            // plane origin. Example: offset 0.2 places them 0.1 either side.
                            if (families.Count == 0 && tJoin.LayerGap != null)
                            {
                                // The split plane's origin is the midpoint between the two lines,
                                // which sit on either side of it along the plane normal.
                                XYZ origin = tJoin.LayerGap.SplitPlane.FramePlane.Origin;

                                var p1 = origin + tJoin.LayerGap.SplitPlane.FramePlane.Normal
                                    * tJoin.LayerGap.SplitOffset / 2;

                                var p2 = origin + tJoin.LayerGap.SplitPlane.FramePlane.Normal.Negate()
                                    * tJoin.LayerGap.SplitOffset / 2;

                                var location1 =
                                            LineUtils.NewLineBound(p1 + _frameBottomToTopDirection.Negate() * 50,
                                            p1 + _frameBottomToTopDirection * 50);

                                var location2 =
                                            LineUtils.NewLineBound(p2 + _frameBottomToTopDirection.Negate() * 50,
                                            p2 + _frameBottomToTopDirection * 50);

                                // The line on the normal side is tagged Left and the opposite one
                                // Right. Neither has a symbol.
                                var newSeg = new VerticalFrameSegment(location1, 0, FrameSide.Left, null);
                                newSeg.TMP_TAG = GLOBAL_PARAMETERS.TMP_TJOIN_TAG;

                                var newSeg2 = new VerticalFrameSegment(location2, 0, FrameSide.Right, null);
                                newSeg2.TMP_TAG = GLOBAL_PARAMETERS.TMP_TJOIN_TAG;

                                this.Outter.VerticalsAndOpenings.Add(
                                        new Tuple<VerticalFrameSegment, string, string>(newSeg, null, null));

                                this.Outter.VerticalsAndOpenings.Add(
                                        new Tuple<VerticalFrameSegment, string, string>(newSeg2, null, null)
                                );
                            }
                            else
                            {
                                foreach (FamilyInstance beam in families)
                                {
                                    if (beam != null)
                                    {
                                        // Only beams facing along the wall (either sign) are
                                        // taken, which excludes beams turned across the frame.
                                        if (beam.FacingOrientation.IsAlmostEqualTo(startToEndDir)
                                                           || beam.FacingOrientation.IsAlmostEqualTo(startToEndDir.Negate()))
                                        {
                                            var sss =
                                            new VerticalFrameSegment(beam.GetLocationCurveCurve(), 0, FrameSide.Left, beam.Symbol);

                                            sss.TMP_TAG = GLOBAL_PARAMETERS.TMP_TJOIN_TAG;

                                            // Example: with ADD_SEPARATE_T_BEAMS false and no gap,
                                            // every beam's segment shares the centre segment's
                                            // manager.
                                            if (isNotCopy)
                                            {
                                                sss.ProfileCurve.FramingBeamsMngr = new FramingBeamsManager(beam.Symbol);
                                                sss.ProfileCurve.FramingBeamsMngr.FramingBeams = new List<FramingBeam>();
                                                sss.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam(beam, ""));
                                            }
                                            else
                                            {
                                                sss.ProfileCurve.FramingBeamsMngr = tJoin.CenterSegment.ProfileCurve
                                                    .FramingBeamsMngr;
                                            }

                                            this.Outter.VerticalsAndOpenings.Add(new Tuple<VerticalFrameSegment, string, string>(sss, null, null));
                                        }
                                    }
                                }
                            }
                        }




                    }
                }
            }
        }

        /// <summary>
        /// Only T-junctions with a layer gap get a protection box, built from that gap.
        /// </summary>
        private void AddTJoinProtectionBoxes()
        {
            try
            {
                if (_frame.TJoinsManger != null && _frame.TJoinsManger.TJoins != null)
                {
                    // The gap boxes use the frame host's normal together with the start-to-end
                    // direction.
                    var normal = _frameManager.FrameHost.Fv.Normal;

                    {
                        var tJoins =
                        _frame.TJoinsManger.TJoins.FindAll(x => x.LayerGap != null);

                        foreach (var tJoin in tJoins)
                        {
                            this.ProtectionBoxesOpenings.Add(
                                    SplitPlateUtilities.GetGapBox(normal, _frameStartToEndDir, tJoin.LayerGap)
                                );
                        }
                    }
                }
            }
            catch { 
            }
        }

        /// <summary>
        /// Appends vertical sources to VerticalsAndOpenings in this order: stud groups, additional
        /// verticals, copied external elements, additional vertical blocks, support studs, top
        /// ridges, bottom ridges, vertical noggings. Every source except the ridges has its own
        /// catch. A ridge failure reaches Init's catch and skips the vertical noggings and
        /// everything after this call.
        /// </summary>
        private void FillVerticalStudsRidgesAndAdditionalVertical(
            FramingUpdater framingUpdater,
            bool applyBridging)
        {



            // All vertical stud sources below are skipped when bridging.
            if (!applyBridging)
            {
                try
                {
                    foreach (var vtSegGroup in _frame.VerticalSegmentGroups)
                    {
                        if (vtSegGroup?.Segments != null)
                        {
                            foreach (var frm in vtSegGroup.Segments)
                            {
                                var beams = frm.GetAllBeams(this._doc);

                                // Segments with no beams in the document are skipped.
                                if (beams != null && beams.Count > 0)
                                {
                                    // The frame's own segment object is tagged and added, so the
                                    // tag stays on the frame's segment as well.
                                    frm.TMP_TAG2 = StudType.VerticalStud.ToString();

                                    Outter.VerticalsAndOpenings.Add(new Tuple<VerticalFrameSegment, string, string>(frm, null, null));

                                }
                            }
                        }
                    }



                }
                catch
                {
                }


                try
                {
                    if (this._frame.AdditionalElementsManager?.Vertical != null)
                    {
                        foreach (AdditionalVerticalCreateData frm in _frame.AdditionalElementsManager.Vertical)
                        {
                            // One try covers all additional verticals. A throw for one element,
                            // such as a null CreatedSegment, skips the rest of them.
                            var beams = frm.CreatedSegment.GetAllBeams(this._doc);
                            // The binder pairs beam indexes with custom join items, and its keys
                            // index into beams below.
                            var data = CustomJoinToBeamsBinder.BindBeamsToCustomJoinItems(beams, frm.Settings.Block);

                            foreach (var tuple in data)
                            {
                                
                                // Items rotated 90 degrees are left out, because they do not act
                                // as vertical studs.
                                if (tuple.Value.Rotate90)
                                {
                                    continue;
                                }
                                try
                                {
                                    // Beams and the binder's result are matched by the same index,
                                    // so the beam order must match the bound items.
                                    var beam = beams[tuple.Key];

                                    var newBeamSegment = new VerticalFrameSegment(beam.GetLocationCurveCurve(),
                                        0, FrameSide.Left, null);

                                    // All beams of one element take that element's manager.
                                    newBeamSegment.ProfileCurve.FramingBeamsMngr =
                                        frm.CreatedSegment.ProfileCurve.FramingBeamsMngr;
                                    Outter.VerticalsAndOpenings.Add(new Tuple<VerticalFrameSegment, string, string>(newBeamSegment, null, null));
                                       
                                }
                                catch
                                {
                                    // ignored
                                }
                            }

                        }
                    }
                }
                catch
                {
                }

                try
                {
                    // The == true comparison treats a null anywhere in the chain as nothing to
                    // add.
                    if (this._frame.ExternalAdditionalFrameElements?.CopiedFrameElements?.CopiedFrameElements?.Any() == true)
                    {
                        // Only copied beams of the three listed stud types are taken.
                        var verticalBeams = this._frame.ExternalAdditionalFrameElements.CopiedFrameElements
                                                            .GetAllBeams(this._doc,
                            new List<StudType>() { StudType.VerticalStud,
                                                   StudType.VerAdditionalElementStud,
                                                   StudType.AdditionalVerticalBlock});
                        foreach (var beam in verticalBeams)
                        {
                            try
                            {
                                var newBeamSegment = new VerticalFrameSegment(beam.GetLocationCurveCurve(),
                                        0, FrameSide.Left, null);

                                // Each copied beam gets its own manager holding only itself.
                                newBeamSegment.ProfileCurve.FramingBeamsMngr.AddFramingBeam(new FramingBeam(beam, ""));
                                Outter.VerticalsAndOpenings.Add(new Tuple<VerticalFrameSegment, string, string>(newBeamSegment, null, null));
                                
                            }
                            catch
                            {
                            }
                        }

                    }
                }
                catch
                {
                }

                try
                {
                    if (this._frame.AdditionalElementsManager?.AdditionalVerticalBlocksManager?.Blocks != null)
                    {
                        foreach (AdditionalVerticalBlock frm in _frame.AdditionalElementsManager?.AdditionalVerticalBlocksManager?.Blocks)
                        {
                            var beams = frm.CreatedSegment.GetAllBeams(this._doc);

                            var data = CustomJoinToBeamsBinder.BindBeamsToCustomJoinItems(beams, frm.Settings.Block);

                            foreach (var tuple in data)
                            {
                              
                                if (tuple.Value.Rotate90)
                                {
                                    continue;
                                }
                                try
                                {
                                    var beam = beams[tuple.Key];

                                    // Block beams take the vertical stud symbol from the framing
                                    // updater's manager, while the other sources here leave the
                                    // symbol null.
                                    var newBeamSegment = new VerticalFrameSegment(beam.GetLocationCurveCurve(),
                                        0, FrameSide.Left, framingUpdater._frameManager.FramingSymbols.VerticalStudSymbol.Symbol);

                                    newBeamSegment.ProfileCurve.FramingBeamsMngr = new FramingBeamsManager(null);
                                    // Each block beam gets its own manager holding only the
                                    // framing beam at the same index, so its beam data does not
                                    // mix with the rest of the block.
                                    newBeamSegment.ProfileCurve.FramingBeamsMngr.AddFramingBeam(frm.CreatedSegment.ProfileCurve.FramingBeamsMngr.FramingBeams[tuple.Key]);

                                    Outter.VerticalsAndOpenings.Add(new Tuple<VerticalFrameSegment, string, string>(newBeamSegment, null, null));
                                }
                                catch
                                {
                                    // ignored
                                }
                            }


                        }
                    }
                }
                catch
                {
                }

                try
                {
                    if (AddSupportStuds)
                    {
                        if (_frame.AdditionalElementsManager?.VerticalSupportStuds != null)
                        {
                            foreach (AdditionalVerticalAdditionalStudCreateData frm in _frame.AdditionalElementsManager.VerticalSupportStuds)
                            {

                                // Support studs are filtered by AdditionalSupportFilter, which
                                // allows everything unless the constructor received a filter.
                                if (AdditionalSupportFilter(frm))
                                {
                                    // The filter sees each support-stud item before its beams are
                                    // resolved.
                                    var beams = frm.CreatedSegment.GetAllBeams(this._doc);

                                    var data = CustomJoinToBeamsBinder.BindBeamsToCustomJoinItems(beams, frm.Settings.Block);

                                    foreach (var tuple in data)
                                    {
                                        
                                        if (tuple.Value.Rotate90)
                                        {
                                            continue;
                                        }
                                        try
                                        {
                                            var beam = beams[tuple.Key];

                                            var newBeamSegment = new VerticalFrameSegment(beam.GetLocationCurveCurve(),
                                                0, FrameSide.Left, null);

                                            // All beams of one support stud item take that item's
                                            // manager.
                                            newBeamSegment.ProfileCurve.FramingBeamsMngr =
                                              frm.CreatedSegment.ProfileCurve.FramingBeamsMngr;


                                            Outter.VerticalsAndOpenings.Add(new Tuple<VerticalFrameSegment, string, string>(newBeamSegment, null, null));
                                        }
                                        catch
                                        {
                                            // ignored
                                        }
                                    }

                                }
                            }

                        }
                    }
                }
                catch
                {
                }

                // Top ridges with at least one placed beam are added as they are, and the ridge
                // segment itself is tagged.
                if (_frame.TopProfileNodes != null && _frame.TopProfileNodes.Count > 0)
                {
                    foreach (TopProfileNode node in _frame.TopProfileNodes)
                    {
                        if (node.Ridge != null)
                        {
                            var families = node.Ridge.GetAllBeams(this._doc);

                            if (families != null && families.Count > 0)
                            {
                                node.Ridge.TMP_TAG2 = StudType.RidgeStud.ToString();

                                Outter.VerticalsAndOpenings.Add(new Tuple<VerticalFrameSegment, string, string>(node.Ridge, null, null));

                            }

                        }
                    }
                }

                // These bottom nodes may be the needed model's nodes, set in FillTopBottomAndSide
                // when the frame had no bottom plates.
                if (_frame.BottomProfileNodes != null && _frame.BottomProfileNodes.Count > 0)
                {
                    foreach (BottomProfileNode node in _frame.BottomProfileNodes)
                    {
                        if (node.Ridge != null)
                        {
                            var families = node.Ridge.GetAllBeams(this._doc);

                            if (families != null && families.Count > 0)
                            {
                                node.Ridge.TMP_TAG2 = StudType.RidgeStud.ToString();

                                Outter.VerticalsAndOpenings.Add(new Tuple<VerticalFrameSegment, string, string>(node.Ridge, null, null));

                            }

                        }
                    }
                }

                try
                {
                    // A null VerticalNoggingManagers throws into this catch, and no vertical
                    // noggings are added.
                    foreach (var nm in _frame.VerticalNoggingManagers.Managers)
                    {
                        // Vertical noggings with short-nogging settings are not added as
                        // verticals.
                        if (!nm.Settings.Settings.UseShortNoggings)
                        {
                            try
                            {
                                var horNogs = nm.GetAllSegments();

                                foreach (var beamSeg in horNogs)
                                {

                                    foreach (var sr in beamSeg.GetAllBeams(this._doc))
                                    {
                                        // Unlike most sources here, vertical nogging segments keep
                                        // the placed beam's symbol.
                                        VerticalFrameSegment nogSeg = new VerticalFrameSegment(sr.GetLocationCurveCurve(), 0, FrameSide.Left, sr.Symbol);
                                        nogSeg.ProfileCurve.FramingBeamsMngr = beamSeg.ProfileCurve.FramingBeamsMngr;
                                        Outter.VerticalsAndOpenings.Add(new Tuple<VerticalFrameSegment, string, string>(nogSeg, null, null));
                                    }

                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Fills the bottom, top, combined and side plate lists from the frame. When a plate list
        /// is empty it falls back to the frame manager's needed profile models, and at the end it
        /// tags the segments. It runs first in Init, because later trimming reads these lists.
        /// </summary>
        private void FillTopBottomAndSide(WallFramingManager wallFramingMngr,
            BottomProfileUpdater bottomProfileUpdater,
            TopProfileUpdater topProfileUpdater)
        {
            Outter.BottomProfile = _frame.GetBottomPlateSegments(false);
            Outter.TopProfile = _frame.GetTopPlateSegments();

            // A null plate list makes the Cast below throw, and Init's catch then turns that into
            // an empty model. After that point both lists are non-null.
            Outter.TopBottomProfile = new List<ProfileSegment>();

            // TopBottomProfile is built from the plate lists as they stand here. Plates added
            // below by the needed-profile fallback are not part of it.
            Outter.TopBottomProfile.AddRange(Outter.BottomProfile.Cast<ProfileSegment>().ToList());
            Outter.TopBottomProfile.AddRange(Outter.TopProfile.Cast<ProfileSegment>().ToList());

            // Side segments are tagged and used only for non-vertical-nogging studs. Vertical
            // nogging gets an empty side list.
            if (_noggingInfo.StudsType != StudType.VerticalNoggingStud)
            {
                // The frame's own list is shared, so the SIDE tag is written on the frame's
                // segments.
                Outter.SideProfile = _frame.SideSegments;

                try
                {
                    Outter.SideProfile.ForEach(x => x.TMP_TAG = "SIDE");
                }
                catch { }

            }
            else
            {
                Outter.SideProfile = new List<EndFrameSegment>();
            }

            // When the frame has no bottom plates, the segments and nodes come from the manager's
            // needed bottom profile model. Inner and frame-end offsets are then applied to that
            // model. The same fallback is used for the top below.
            if (Outter.BottomProfile == null || Outter.BottomProfile.Count <= 0)
            {
                try
                {

                    // Left and right groups are each optional, and a missing one adds nothing.
                    if (wallFramingMngr.NeededBottomProfileModel.LeftSegmentGroup != null
                        && wallFramingMngr.NeededBottomProfileModel.LeftSegmentGroup.Segments != null)
                    {
                        Outter.BottomProfile
                            .AddRange(wallFramingMngr.NeededBottomProfileModel.LeftSegmentGroup.Segments);
                    }

                    if (wallFramingMngr.NeededBottomProfileModel.RightSegmentGroup != null
                        && wallFramingMngr.NeededBottomProfileModel.RightSegmentGroup.Segments != null)
                    {
                        Outter.BottomProfile
                            .AddRange(wallFramingMngr.NeededBottomProfileModel.RightSegmentGroup.Segments);
                    }

                    // This replaces the frame's bottom nodes with the fallback model's nodes.
                    // FillVerticalStudsRidgesAndAdditionalVertical later reads these to add
                    // ridges.
                    _frame.BottomProfileNodes = wallFramingMngr.NeededBottomProfileModel.ProfileNodes;



                    // The bottom inner offset is driven by the frame's start-to-end direction.
                    XYZ dir = _frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();

                    BottomProfileModelUtils.UpdateTopBottomInnerOffset(wallFramingMngr.NeededBottomProfileModel,
                        wallFramingMngr, dir);

                    // Frame-end offsets are applied to the needed model's left and right groups
                    // after the inner offset.
                    bottomProfileUpdater.ApplyFrameEndsOffset(_frame,
                        wallFramingMngr.NeededBottomProfileModel.LeftSegmentGroup,
                        wallFramingMngr.NeededBottomProfileModel.RightSegmentGroup);

                   

                }
                catch
                {
                }
            }

            // The same fallback is used for the top. A throw in one fallback does not stop the
            // other.
            if (Outter.TopProfile == null || Outter.TopProfile.Count <= 0)
            {
                try
                {

                    if (wallFramingMngr.NeededTopProfileModel.LeftSegmentGroup != null
                        && wallFramingMngr.NeededTopProfileModel.LeftSegmentGroup.Segments != null)
                    {
                        Outter.TopProfile
                            .AddRange(wallFramingMngr.NeededTopProfileModel.LeftSegmentGroup.Segments);
                    }

                    if (wallFramingMngr.NeededTopProfileModel.RightSegmentGroup != null
                        && wallFramingMngr.NeededTopProfileModel.RightSegmentGroup.Segments != null)
                    {
                        Outter.TopProfile
                            .AddRange(wallFramingMngr.NeededTopProfileModel.RightSegmentGroup.Segments);
                    }

                    // The frame's top nodes are replaced too, and ridges are later read from them.
                    _frame.TopProfileNodes = wallFramingMngr.NeededTopProfileModel.ProfileNodes;


                    // These counts are computed but nothing below reads them.
                    var l = 0;
                    var r = 0;

                    if (wallFramingMngr.NeededTopProfileModel.LeftSegmentGroup != null
                        && wallFramingMngr.NeededTopProfileModel.LeftSegmentGroup.Segments != null)
                    {
                        l = wallFramingMngr.NeededTopProfileModel.LeftSegmentGroup.Segments.Count;
                    }

                    if (wallFramingMngr.NeededTopProfileModel.RightSegmentGroup != null
                        && wallFramingMngr.NeededTopProfileModel.RightSegmentGroup.Segments != null)
                    {
                        r = wallFramingMngr.NeededTopProfileModel.RightSegmentGroup.Segments.Count;
                    }
                    // The top uses the datum plane's left-to-right direction, while the bottom
                    // uses the frame's start-to-end direction.
                    TopProfileModelUtils.UpdateTopBottomInnerOffset(wallFramingMngr.NeededTopProfileModel,
                        wallFramingMngr, wallFramingMngr.DatumPlane.LeftToRight
                        );

                    // Applied after the inner offset, as for the bottom.
                    topProfileUpdater.ApplyFrameEndsOffset(_frame,
                        wallFramingMngr.NeededTopProfileModel.LeftSegmentGroup,
                        wallFramingMngr.NeededTopProfileModel.RightSegmentGroup);


                }
                catch
                {
                }
            }

            try
            {
                // The tags are set after any fallback, so the fallback segments are tagged too.
                Outter.TopProfile.ForEach(x => x.TMP_TAG = "TOP");
            }
            catch { }

            try
            {
                Outter.BottomProfile.ForEach(x => x.TMP_TAG = "BOTTOM");
            }
            catch { }

        }

        /// <summary>
        /// Builds a new CalculatedOutterProfile from the current Outter, the stored directions and
        /// ApplyBridging, together with the four options passed straight through. Each call builds
        /// a fresh object, and nothing here keeps it.
        /// </summary>
        public CalculatedOutterProfile GetCalculated(
            bool takeAllWallEndStuds = false,
            bool includeSplitedStuds = false,
            bool isSecondaryStudSystem = false,
            Predicate<EndFrameSegment> shouldBeToExternalWallEndStud = null
            )
        {
            var res = new CalculatedOutterProfile(Outter,
                this._frameManager,
                this._doc,
                this._frameStartToEndDir,
                this._frame,
                this._profilePlane,
                ApplyBridging, takeAllWallEndStuds, includeSplitedStuds, isSecondaryStudSystem, shouldBeToExternalWallEndStud);

            return res;
        }
    }
}
