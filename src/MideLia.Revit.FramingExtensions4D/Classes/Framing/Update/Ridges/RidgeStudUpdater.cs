/*
 * Builds and updates the ridge framing members of a wall frame where two top-plate or two
 * bottom-plate profile segments meet at a node. AutoCreateRidgeStuds first runs CreateTopRidges
 * and then CreateBottomRidges, which store a bounded vertical Ridge line on the profile nodes they
 * process by casting an unbound line along the frame's bottom-to-top direction through the host
 * profile, and finally flags the highest ridges. CreateUpdateTopRidgeStuds and
 * CreateUpdateBottomRidgeStuds then read those ridges, classify each one as a corner, opening or
 * plain ridge, and either hand it to a block, cripple or non-stepped ridge updater or place beams
 * itself through CreateUpdateRidge. Beams for a ridge are kept in the ridge profile curve's
 * FramingBeamsMngr.FramingBeams and addressed by a running slot counter. The frame, manager,
 * document and host come from the base class, and most steps swallow exceptions, so a failure ends
 * the current pass without reporting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MideLia.CollectionExtensions;
using MideLia.Geometry;
using MideLia.Geometry.Comparers;
using MideLia.Revit.Extentions.Calculate.Intersections;
using MideLia.Revit.FramingExtensions4D.Classes.Bounding;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
using MideLia.Revit.FramingExtensions4D.Classes.Intersect;
using MideLia.Revit.FramingExtensions4D.Classes.Services.Search;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Frame;
using MideLia.Utilities;
using MideLia.Utilities.Comparers;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using MideLia.ElementUtils;
using Autodesk.Revit.DB;
using MideLia.Utilities.GenericUtils;
using MideLia.Utilities.NumericalUtils;
using Ac.ProgressBar;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;




namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges
{
    /// <summary>
    /// Places ridge beams with the frame's vertical stud symbol and skips or crops them wherever
    /// their insert line passes through one of the opening boxes given at construction.
    /// </summary>
    public class RidgeStudUpdater : RidgeUpdaterBase
    {
        /// <summary>
        /// Family symbol used both to create and reassign ridge beams and, through GetB, as the
        /// width step when several beams at one ridge are shifted sideways.
        /// </summary>
        private readonly FamilySymbol _ridgeSymbol;
        /// <summary>
        /// Opening volumes; an insert line that intersects any of them makes the ridge an opening
        /// ridge, which gets cripple handling or no beam at all.
        /// </summary>
        private readonly List<OrientedXYZBox> _openingBoxes;

        /// <summary>
        /// Set to true and never reassigned, so CreateUpdateRidge creates a new beam whenever no
        /// existing beam sits in the requested slot.
        /// </summary>
        private readonly bool createNewIfMissing = true;

        /// <summary>
        /// The opening boxes go to the base class and are also kept here for the intersection tests
        /// in this class.
        /// </summary>
        public RidgeStudUpdater(WallFramingManager frameManager, List<OrientedXYZBox> openingBoxes) : base(frameManager, openingBoxes)
        {
            // Taken from the manager's framing symbols once, so later changes to that symbol are
            // not seen by this instance.
            _ridgeSymbol = _frameManager.FramingSymbols.VerticalStudSymbol.Symbol;
            _openingBoxes = openingBoxes;
        }

        /// <summary>
        /// Updates the beams of one top-plate ridge: picks the main and opposite top segments
        /// around the node, decides whether the ridge is a corner, an opening or a plain ridge, and
        /// either delegates to another updater or places beams itself. A deleted node makes it
        /// remove the ridge's beams instead. Any exception ends the call silently.
        /// </summary>
        public void CreateUpdateTopRidgeStuds(Ridge ridge, TopProfileNode profileNode)
        {
            try
            {
                // Starts at -1 because the slot lookup pre-increments it, so the first beam read
                // is FramingBeams[0] and CreateUpdateRidge writes new beams into that same slot.
                int ridgeBeamCounter = -1;
                
                if (ridge != null)
                {
                    // Only a ridge with a profile curve is handled; a deleted node falls through
                    // to the branch below that removes the ridge's beams.
                    if (ridge.ProfileCurve != null && !profileNode.Deleted)
                    {                        
                        ProfileSegment topSegment1;

                        XYZ segment1Direction;

                        // A left node measures from wall start to end and prefers its left
                        // segment; a vertical segment (pitch π/2 or 3π/2) or a missing one is
                        // replaced by the right segment when that one exists.
                        if(profileNode is TopLeftProfileNode)
                        {
                            segment1Direction = _frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();

                            topSegment1 = _frame.SearchTopProfileSegment(profileNode.LeftSegmentUID);
                            // A vertical segment is swapped out because it has no usable slope to
                            // take the ridge position and roof-slope values from.
                            if (topSegment1 == null || DoubleUtilities.IsDoublesEqual(Math.PI / 2, topSegment1.Pitch) || DoubleUtilities.IsDoublesEqual(3 * Math.PI / 2, topSegment1.Pitch))
                            {
                                var another = _frame.SearchTopProfileSegment(profileNode.RightSegmentUID);

                                if (another != null)
                                {
                                    topSegment1 = another;
                                }
                            }
                        }
                        else
                        {
                            // Mirror of the left-node case: end-to-start direction, right segment
                            // preferred, left segment as fallback.
                            segment1Direction = _frame.CommonWallFrameInfo.EndToStartDirection.GetXYZ();

                            topSegment1 = _frame.SearchTopProfileSegment(profileNode.RightSegmentUID);
                            if (topSegment1 == null || DoubleUtilities.IsDoublesEqual(Math.PI / 2, topSegment1.Pitch) || DoubleUtilities.IsDoublesEqual(3 * Math.PI / 2, topSegment1.Pitch))
                            {
                                var another = _frame.SearchTopProfileSegment(profileNode.LeftSegmentUID);

                                if (another != null)
                                {
                                    topSegment1 = another;
                                }
                            }
                        }                       

                        // With isCornerRidge false this hands back topSegment1 unchanged; if
                        // topSegment1 is null the call throws and the outer catch ends the update.
                        var segmentOnLeft = GetSegmentForParameterValues(profileNode, topSegment1, false);
                        if (segmentOnLeft != null)                        
                            topSegment1 = segmentOnLeft;
                        

                        // The segment on the other side of the node from topSegment1; despite its
                        // name it can lie on either side.
                        ProfileSegment segmentOnRight = null;

                        // Stays true when topSegment1 is the node's right segment or matches
                        // neither UID; it later decides whether the two segments are swapped.
                        bool searchOnRight = true;
                        // When the main segment is the node's left one, the opposite is its right
                        // segment, or failing that the next entry in the frame's ordered top plate
                        // list.
                        if (topSegment1.UID == profileNode.LeftSegmentUID)
                        {
                            searchOnRight = false;
                            segmentOnRight = _frame.SearchTopProfileSegment(profileNode.RightSegmentUID);
                            if (segmentOnRight == null)
                            {
                                List<ProfileSegment> seg = _frame.GetTopPlateSegments();
                                int index = seg.FindIndex(x => x.UID == topSegment1.UID);
                                try
                                {
                                    // An index past the end of the list throws, is swallowed, and
                                    // leaves segmentOnRight null.
                                    segmentOnRight = seg[index + 1];
                                }
                                catch
                                {
                                }
                            }
                        }
                        else if (topSegment1.UID == profileNode.RightSegmentUID)
                        {
                            // Main segment on the right: the opposite is the node's left segment,
                            // or the previous entry in the top plate list.
                            segmentOnRight = _frame.SearchTopProfileSegment(profileNode.LeftSegmentUID);
                            if (segmentOnRight == null)
                            {
                                List<ProfileSegment> seg = _frame.GetTopPlateSegments();
                                int index = seg.FindIndex(x => x.UID == topSegment1.UID);
                                try
                                {
                                    // For the first entry in the list the index becomes -1, the
                                    // lookup throws and segmentOnRight stays null.
                                    segmentOnRight = seg[index - 1];
                                }
                                catch
                                {
                                }
                            }
                        }                       

                        // The base class builds the vertical insert line on topSegment1 and
                        // reports through segmentSide which end of the segment the ridge is on (0
                        // or 1), which is flipped below when the segments are swapped.
                        var insertCurve = GetInsertCurve(ridge, profileNode, topSegment1, segment1Direction, out var segmentSide, _ridgeSymbol, null);
                        
                        //Stud positioning
                        int countOfRidgeBeams = 2;
                        // Set only for ridges that are both corner and opening ridges; these get
                        // corner cripple handling further down.
                        bool isCripple = false;
                        // A node flagged as needing a vertical stud, or a vertical segment on
                        // either side, makes a corner ridge; a null segmentOnRight throws here and
                        // the outer catch ends the call.
                        var isCornerRidge = profileNode.NeedsVerticalStud ||(topSegment1.Pitch.Is90Or270Angle() || segmentOnRight.Pitch.Is90Or270Angle());
                        // The ridge counts as an opening ridge when its insert line crosses any
                        // opening box, and then no full-height vertical member is placed.
                        var needsPlaceVerticalStud = !OrientedXyzBoxUtils.IsLineIntersectingBoxes(insertCurve, _openingBoxes, true);

                        // Opening ridges take their beam count from the cripple settings, corner
                        // openings from the corner cripple count; otherwise the corner count or
                        // the default of 2 is used.
                        if (!needsPlaceVerticalStud)
                        {
                            //Opening ridge

                            countOfRidgeBeams = _frame.DefaultFrameInfo.RidgeSettings.RidgeSettings.TopCrippleRidgeCount;

                            // A corner ridge is marked cripple only inside this opening branch, so
                            // isCripple true always means corner plus opening.
                            isCripple = isCornerRidge;

                            if (isCripple)
                            {
                                countOfRidgeBeams = _frame.DefaultFrameInfo.RidgeSettings.RidgeSettings.TopCornerCrippleRidgeCount;
                            }
                        }
                        else if(isCornerRidge)
                        {
                            //Corner ridge

                            countOfRidgeBeams = _frame.DefaultFrameInfo.RidgeSettings.RidgeSettings.TopCornerRidgeCount;
                        }

                        //Stud positioning
                        bool placeOnTwoSegments = countOfRidgeBeams > 1;
                        // profileSegment1 is the segment whose beams sit on the odd slots and
                        // profileSegment2 the one for the even slots; swapping them keeps that
                        // order left-to-right.
                        ProfileSegment profileSegment1 = topSegment1;
                        ProfileSegment profileSegment2 = segmentOnRight;

                        // Non-short-circuit & is used, but both operands are plain bools, so the
                        // result is the same as with &&.
                        if (searchOnRight & placeOnTwoSegments)
                        {
                            SwapUtills.Swap(ref profileSegment1, ref profileSegment2);
                            // Flips the side between 0 and 1 to follow the swap: 0 becomes 1 and 1
                            // becomes 0.
                            segmentSide = (segmentSide + 1) % 2;
                        }

                        // Corner ridges never split their beams over two segments, even when the
                        // count is above 1.
                        if (isCornerRidge)
                        {
                            placeOnTwoSegments = false;
                        }

                        // The cast yields null if the chosen segment is not a TopProfileSegment,
                        // and that null is what reaches CreateUpdateRidge as the slope source.
                        segmentOnLeft = FixSegmentForParameterValuesWhenCornerRidge(isCornerRidge, topSegment1, segmentOnRight, segmentOnLeft) as TopProfileSegment;

                        // Decided by the base class from the side and both segments; when true,
                        // the loop below removes the ridge's beams instead of placing them.
                        bool removeRidgeFromSegment = IsRidgeOnCutByOpeningProfileEnds(segmentSide, profileSegment1, profileSegment2);

                        // Left null so GetTopRidgeInsertLine uses its symmetric left/right
                        // spreading rather than a fixed push direction.
                        XYZ placeOnTwoSegmentsDirection = null;

                        //Adding 1 stud
                        if (isCornerRidge && !isCripple)
                        {
                            //Adding stepped ridge
                            new RidgeBlockUpdater(_frameManager, _openingBoxes).CreateUpdate(ridge, profileNode, _frame.DefaultFrameInfo.RidgeSettings.SteppedTopPlateRidge, Get(profileSegment1, profileSegment2, profileNode, _fv.BottomToTop, _fv));
                            
                            // A corner ridge that is not in an opening is built entirely by
                            // RidgeBlockUpdater with the stepped top-plate settings, so nothing
                            // below runs for it.
                            return;
                        }
                        else if (!isCornerRidge && needsPlaceVerticalStud)
                        {
                            //Single top non steep ridge
                            new NonSteepedRidgeUpdater(_frameManager, _frameManager.GetBoxes(), _frame.DefaultFrameInfo.RidgeSettings.SimpleTopPlateRidge).CreateUpdate(ridge, profileNode);

                            if (!isCornerRidge)
                            {
                                // A plain ridge also gets the plate gap handled between its two
                                // segments, using the simple top-plate ridge settings.
                                new PlatesGapWhenRidgesBetweenCustomManager(_frameManager).CreateUpdateRidgeGap(new RidgeGapInfo{CountOfRidgeBeams = countOfRidgeBeams, SegmentOnRight = profileSegment2, SegmentOnLeft = profileSegment1, Ridge = ridge, RidgeBlock = _frame.DefaultFrameInfo.RidgeSettings.SimpleTopPlateRidge });
                            }
                            return;
                        }

                        // Only opening ridges reach this point, because corner non-cripple and
                        // plain ridges returned above; the count is forced to 1, so the loop runs
                        // once with i = 0.
                        countOfRidgeBeams = 1;

                        //Adding multiple studs
                        for (int i = 0; i < countOfRidgeBeams; i++)
                        {
                            // Parity flag passed on as the left/right choice: with a count of 1
                            // and i = 0 it is true; with a count of 2 it is true for i = 0 and
                            // false for i = 1.
                            bool odd = (countOfRidgeBeams.IsEven() && i.IsEven()) || (countOfRidgeBeams.IsOdd() && (i.IsOdd() || i == 0));
                            bool isEven = !odd;
                        

                            // When beams are split over two segments, even slots are rebuilt on
                            // profileSegment2 in the reversed direction with the opposite side
                            // index, and each slot takes its slope source from its own segment.
                            if (placeOnTwoSegments)
                            {
                                if (isEven)
                                {
                                    insertCurve = GetInsertCurve(ridge, profileNode, profileSegment2, segment1Direction.Negate(), out int segmentSide2, _ridgeSymbol, (segmentSide + 1) % 2);
                                    segmentOnLeft = GetSegmentForParameterValues(profileNode, profileSegment2, isCornerRidge);
                                }
                                else
                                {
                                    segmentOnLeft = GetSegmentForParameterValues(profileNode, profileSegment1, isCornerRidge);
                                }
                            }

                            // Spreads the beams sideways by the symbol width around the insert
                            // line; with one beam the line comes back unchanged.
                            var translatedInsertCurve = GetTopRidgeInsertLine(insertCurve, countOfRidgeBeams, i, placeOnTwoSegmentsDirection);

                            // Only a beam that was pushed sideways needs trimming back to the
                            // plate curve of the segment it now stands on.
                            if (countOfRidgeBeams > 1)
                            {
                                if (isEven)
                                {
                                    translatedInsertCurve = FixTopRidgeCurveWhenPushedToSide(translatedInsertCurve, GetTopSegmentCurve(profileSegment2), profileNode.Ridge);                                    
                                }
                                else
                                {
                                    translatedInsertCurve = FixTopRidgeCurveWhenPushedToSide(translatedInsertCurve, GetTopSegmentCurve(profileSegment1), profileNode.Ridge);
                                }
                            }

                            // Stays null when no beam is stored for this slot, so
                            // CreateUpdateRidge creates one.
                            FamilyInstance existingBeam = null;
                            try
                            {
                                // A slot beyond the stored list, or a beam that no longer resolves
                                // in the document, throws and is swallowed, leaving existingBeam
                                // null.
                                existingBeam = ridge.ProfileCurve.FramingBeamsMngr.FramingBeams[++ridgeBeamCounter].GetBeam(_doc) as FamilyInstance;
                            }
                            catch
                            {
                            }
                            // A locked beam is left as it is; a ridge cut by the opening profile
                            // ends has its beams removed instead of updated.
                            if (!removeRidgeFromSegment && !BeamCreator.IsBeamLocked(existingBeam))
                            {
                                // Computed per slot because in the steel tool the rotation
                                // alternates between groups of beams.
                                var rotate180Ridge = GetRotate180(placeOnTwoSegments, countOfRidgeBeams, i, odd);

                                // The shifted line is tested again: if it now clears every opening
                                // a full beam is placed; otherwise cripple handling applies when
                                // the settings allow it.
                                if (!OrientedXyzBoxUtils.IsLineIntersectingBoxes(translatedInsertCurve, _openingBoxes, true))
                                {
                                    CreateUpdateRidge(ridge, profileNode, existingBeam, translatedInsertCurve, segmentOnLeft, null, true, true, ridgeBeamCounter, rotate180Ridge, GetRidgeSide(odd, countOfRidgeBeams, i));
                                }
                                else if (_frame.DefaultFrameInfo.RidgeSettings.IsTopCrippleOrCornerCripple())
                                {
                                    //Cripple ridge

                                    var pointAndElement = OpeningUpdater.OverlayManagerSingelton?.Intersector?.IntersectWithElementOrOpeningEdgeHeader(translatedInsertCurve.GetEndPoint(1), (_frame.CommonWallFrameInfo.FrameV).BottomToTop.Negate(), string.Empty, MideLia.Revit.FramingExtensions4D.Classes.Mark.StudType.RidgeStud, _frame.CommonWallFrameInfo.FrameV.Normal, false);

                                    // The cast runs from the top end of the shifted line downward,
                                    // and a cripple is built only when it hits an element or
                                    // opening header edge.
                                    if(pointAndElement != null)
                                    {
                                        if (isCripple)
                                        {
                                            // A corner opening ridge goes to the custom corner
                                            // cripple updater with the stepped top-plate settings
                                            // and the hit point found above.
                                            new CornerCrippleRidgeUpdaterCustom(_frameManager, _openingBoxes, pointAndElement).CreateUpdate(ridge, profileNode, _frame.DefaultFrameInfo.RidgeSettings.SteppedTopPlateRidge, Get(profileSegment1, profileSegment2, profileNode, _fv.BottomToTop, _fv));
                                        }
                                        else
                                        {
                                            // A non-corner opening ridge gets a top cripple sized
                                            // between the plate and the hit point.
                                            new TopCrippleRidgeUpdater(_frameManager, _frameManager.GetBoxes(), pointAndElement, _frame.DefaultFrameInfo.RidgeSettings.CrippleTopPlateRidge).CreateUpdate(ridge, profileNode);
                                        }
                                    }
                                }
                                else
                                {                                    
                                    // With cripples turned off in the settings, an opening ridge
                                    // keeps no beams at all.
                                    ridge.ProfileCurve.RemoveAllBeams(_doc);
                                }
                            }
                            else if (removeRidgeFromSegment)
                            {                                
                                // Removes through the ridge itself, while the cripple-off case
                                // above removes through its profile curve.
                                ridge.RemoveAllBeams(_doc);
                            }
                        }

                        // The gap is created only for non-corner ridges; after the early returns
                        // this leaves non-corner opening ridges, and those use the cripple
                        // top-plate settings.
                        if(!isCornerRidge && !isCripple)
                        {
                            new PlatesGapWhenRidgesBetweenCustomManager(_frameManager).CreateUpdateRidgeGap(new RidgeGapInfo { CountOfRidgeBeams = countOfRidgeBeams, SegmentOnRight = profileSegment2, SegmentOnLeft = profileSegment1, Ridge = ridge, RidgeBlock = _frame.DefaultFrameInfo.RidgeSettings.CrippleTopPlateRidge });
                        }
                    }
                    else if (ridge.ProfileCurve != null && profileNode.Deleted)
                    {                        
                        // A deleted node keeps its Ridge object but loses every beam placed for
                        // it.
                        ridge.RemoveAllBeams(_doc);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Chooses the segment whose slope values the ridge beam copies. Later rules override
        /// earlier ones: for a corner a vertical segment hands over to the other one, and a flat
        /// segment (pitch 0 or 360) hands over to a sloped, non-vertical neighbour. If both
        /// segments are flat, the second flat rule wins and topSegment1 is returned.
        /// </summary>
        private static ProfileSegment FixSegmentForParameterValuesWhenCornerRidge(bool isCornerRidge, ProfileSegment topSegment1, ProfileSegment otherSegment, ProfileSegment segmentForParameterValues)
        {
            // If corner sement - should not be 0 degree

            //If corner stud is 90/270 degree - exchange with left \ right is needed
            if (isCornerRidge)
            {
                // A vertical segment has no roof slope to copy, so the other segment is used when
                // one exists.
                if (topSegment1.Pitch.Is90Or270Angle() && otherSegment != null)
                    segmentForParameterValues = otherSegment;

                if (otherSegment != null && otherSegment.Pitch.Is90Or270Angle())                
                    segmentForParameterValues = topSegment1;
            }            

            // These flat-segment rules run for corner and non-corner ridges alike, but only when
            // both segments are known.
            if (topSegment1 != null && otherSegment != null)
            {
                // Example: topSegment1 flat and the other pitched at 45° gives the other segment;
                // a vertical other segment leaves the earlier choice in place.
                if (topSegment1.Pitch.Is0Or360Angle() && !otherSegment.Pitch.Is90Or270Angle())                
                    segmentForParameterValues = otherSegment;
                

                // Runs after the rule above, so when both are flat topSegment1 replaces the other
                // segment chosen there.
                if (otherSegment.Pitch.Is0Or360Angle() && !topSegment1.Pitch.Is90Or270Angle())                
                    segmentForParameterValues = topSegment1;
            }

            return segmentForParameterValues;
        }

        /// <summary>
        /// Writes the side marker for a beam: with an odd count the first beam is the centre one,
        /// the rest follow the parity flag. For a count of 3: i = 0 is Center, i = 1 is Left, i = 2
        /// is Right.
        /// </summary>
        private FrameSide GetRidgeSide(bool moveToLeft, int numberOfRidges, int i)
        {
            if (numberOfRidges.IsOdd() && i == 0)
            {
                return FrameSide.Center;
            }

            //Simple ridge or side ridge
            if (moveToLeft)
            {
                return FrameSide.Left;
            }
            else
            {
                return FrameSide.Right;
            }
        }

        //Applies to rotation, for 2 wall example.
        private bool GetRotate180(bool placeOnTwoSegments, int numberOfRidges, int i, bool moveToLeft)
        {
            // Starts from the frame's Rotate180 setting; outside the steel tool, or on one
            // segment, that value is returned as it is.
            bool rotate180 = this._frame.GetDefaultFrameInfo().RidgeSettings.RidgeSettings.Rotate180;
            // Rotation alternates in groups of beams only for the steel tool when beams are split
            // over two segments.
            if (placeOnTwoSegments && GLOBAL_STATE.IsSteelTool())
            {
                //Rotating blocks for corner ridge                
                int groupOfBlocksIndex;
                // Group index of slot i: count 4 gives i = 0,1 → group 1 and i = 2,3 → group 2;
                // count 3 puts i = 0, 1 and 2 all in group 1.
                if (i == 0)
                {
                    groupOfBlocksIndex = 1;
                }
                else if (i.IsEven())
                {
                    if (numberOfRidges.IsEven())
                    {
                        groupOfBlocksIndex = i / 2 + 1;
                    }
                    else
                    {
                        groupOfBlocksIndex = i / 2;
                    }
                }
                else
                {
                    groupOfBlocksIndex = (i + 1) / 2;
                }
                        
                // Even-numbered groups use the second rotation setting, so neighbouring pairs of
                // blocks face opposite ways.
                if (groupOfBlocksIndex.IsEven())
                {
                    rotate180 = _frame.GetDefaultFrameInfo().RidgeSettings.RidgeSettings.Rotate180Second; //GetEven ridge in group orientation
                }
                
                if (moveToLeft)
                {
                    rotate180 = !rotate180;
                }

                // Together with the flip above, the net result is the group's setting when
                // moveToLeft is true and its inverse when it is false.
                rotate180 = !rotate180;
            }

            return rotate180;
        }

        /// <summary>
        /// For corner ridge "parameter" information should be got from another segment
        /// </summary>        
        private ProfileSegment GetSegmentForParameterValues(TopProfileNode profileNode, ProfileSegment currentSegment, bool isCornerRidge)
        {
            // Uses the first beam on the segment to test whether it carries framing; only for a
            // corner ridge with an empty segment does it go looking for another segment. The
            // node's left segment is tried first, then its right one. A lookup that returns null
            // leaves topSegment null, the beam query throws and is swallowed, so the method can
            // return null.
            ProfileSegment topSegment = currentSegment;
            var jack = currentSegment.GetAllBeams(_doc).FirstOrDefault();
            if (jack == null && isCornerRidge)
            {
                try
                {
                    topSegment = _frame.SearchTopProfileSegment(profileNode.LeftSegmentUID);
                    jack = topSegment.GetAllBeams(_doc).FirstOrDefault();
                }
                catch
                {

                }

                if (jack == null)
                {
                    try
                    {
                        topSegment = _frame.SearchTopProfileSegment(profileNode.RightSegmentUID);
                        jack = topSegment.GetAllBeams(_doc).FirstOrDefault();
                    }
                    catch
                    {

                    }
                }                    
            }

            return topSegment;
        }
        
        /// <summary>
        /// Shifts the insert line along the frame's left-to-right axis by multiples of the symbol
        /// width B. Even count: i even goes left by (i+1)·B/2 and i odd goes right by i·B/2, so a
        /// count of 2 gives −B/2 and +B/2. Odd count: i = 0 stays, then ±((i+1)/2)·B with integer
        /// division, so a count of 3 gives 0, −B, +B.
        /// </summary>
        private Line GetTopRidgeInsertLine(Line insertCurve, int numberOfRidges, int i, XYZ predefinedPushDirection)
        {
            if (numberOfRidges > 1)
            {
                if (predefinedPushDirection == null)
                {
                    if (numberOfRidges % 2 == 0)
                    {
                        if (i % 2 == 0)
                        {
                            return insertCurve.CreateTransformed(Transform.CreateTranslation(this._frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate() * ((i + 1) * _ridgeSymbol.GetB() / 2.0))) as Line;
                        }
                        else
                        {
                            return insertCurve.CreateTransformed(Transform.CreateTranslation(this._frame.CommonWallFrameInfo.FrameV.LeftToRight * (i * _ridgeSymbol.GetB() / 2.0))) as Line;
                        }
                    }
                    else
                    {
                        if (i == 0)
                        {
                            return insertCurve;
                        }

                        if (i % 2 == 1)
                        {
                            return insertCurve.CreateTransformed(Transform.CreateTranslation(this._frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate() * (((i + 1) / 2) * _ridgeSymbol.GetB()))) as Line;
                        }
                        else
                        {
                            return insertCurve.CreateTransformed(Transform.CreateTranslation(this._frame.CommonWallFrameInfo.FrameV.LeftToRight * (((i + 1) / 2) * _ridgeSymbol.GetB()))) as Line;
                        }
                    }                    
                }
                else
                {
                    // With a fixed push direction the beams stack one after another from the
                    // original line, i·B apart, instead of spreading both ways.
                    return insertCurve.CreateTransformed(Transform.CreateTranslation(predefinedPushDirection * (i * _ridgeSymbol.GetB()))) as Line;
                }
            }
            else
            {
                return insertCurve;
            }
        }

        public static int NumberOfRidges = 2;

        /// <summary>
        /// Moves an existing beam onto the insert line, or creates one and stores it in slot
        /// totalCounter, then sets its common parameters, rotation, roof slope and optionally its
        /// side marker. Top nodes take their slope source from segmentForParameterValues, other
        /// nodes from segmentForParameterValuesBottom.
        /// </summary>
        private FamilyInstance CreateUpdateRidge(Ridge ridge, ProfileNode profileNode, FamilyInstance beam, Line insertCurve,
            ProfileSegment segmentForParameterValues, ProfileSegment segmentForParameterValuesBottom,
            bool attacesToBottom, bool attacesToTop, int totalCounter, bool rotate180, FrameSide side)
        {
            // Read once so that reassigned and newly created beams get the same join setting.
            bool disallowsJoin = _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value;            

            if (beam != null)
            {                
                // Reassigning the location keeps the beam's identity, so its stored slot in
                // FramingBeamsMngr stays valid.
                beam.AssignLocationCurve(insertCurve, _ridgeSymbol, ridge.ProfileCurve.FramingBeamsMngr, disallowsJoin);                
            }
            else if (createNewIfMissing)
            {
                beam = _frame.GetCreateBeamData().CreateBeam(_frameHost.UniqueId, _doc, _ridgeSymbol, _frameLevel, insertCurve, disallowsJoin);
                // The new beam is written into the slot the caller counted to, so on the next
                // update it is found there and moved instead of duplicated.
                ridge.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter] = new DataClasses.FramingBeam(beam);
            }

            if (beam != null)
            {
                // Runs for updated beams as well, so parameter changes in the frame settings reach
                // existing beams.
                beam.SetCenterAndOtherCommonParameters(_frame.GetCreateBeamData(), isForCompundStructur: false);

                bool rotated = false;
                if(GLOBAL_STATE.IsSteelTool())
                {
                    // The steel tool first tries its own node-based ridge rotation and falls back
                    // to the general left-to-right rotation only if that one does not apply.
                    rotated= RotateRidge(profileNode, beam);
                    if(!rotated)
                    {
                        CommonTypeInfoBase.RotateBeamRevit(_frame.GetCreateBeamData(), beam, _frame.CommonWallFrameInfo.FrameV.LeftToRight, rotate180, null);
                    }
                }
                else
                {
                    CommonTypeInfoBase.RotateBeamRevit(_frame.GetCreateBeamData(), beam, _frame.CommonWallFrameInfo.FrameV.LeftToRight, rotate180, null);
                }
                
                if (profileNode is TopProfileNode)
                {
                    // Top ridges attach at the top and take their slope from the given top
                    // segment; the bottom branch below attaches at the bottom and uses the bottom
                    // segment.
                    beam.SetRoofSlope(ridge, _frame, ExtendEndsData.GetDefault(), attacesToBottom, true, segmentForParameterValues);
                }
                else
                {
                    beam.SetRoofSlope(ridge, _frame, ExtendEndsData.GetDefault(), true, attacesToTop, null, segmentForParameterValuesBottom);
                }

                // Side marker is written only when the tool settings ask for it.
                if (_frame.CommonWallFrameInfo.ToolsSettings.WriteLeftRightToRightSideRotateType)
                {
                    VerticalFrameSegment.SetSideParameterToBeam(beam, side);
                }
            }
            
            return beam;
        }

        /// <summary>
        /// Bottom-plate counterpart of CreateUpdateTopRidgeStuds, with the same classification,
        /// early returns and single-pass loop. It uses bottom segments, finds the opposite segment
        /// through FindOtherSegmentBottom, casts cripples upward from the lower end of the line,
        /// and uses the bottom-plate ridge settings throughout.
        /// </summary>
        public void CreateUpdateBottomRidgeStuds(Ridge ridge, BottomProfileNode profileNode)
        {
            try
            {
                // Pre-incremented before each slot read, so the first slot used is 0.
                int ridgeBeamCounter = -1;

                if (ridge != null)
                {
                    if (ridge.ProfileCurve != null && !profileNode.Deleted)
                    {                        
                        ProfileSegment bottomSegment1 = null;
                        ProfileSegment bottomSegmentOpposite = null;
                        // Placeholder only; both branches below overwrite it with the wall's
                        // start-to-end or end-to-start direction.
                        XYZ segment1Direction = XYZ.BasisX;
                        bool searchOnRight = true;

                        // Same choice as for the top: a left node prefers its left segment and a
                        // right node its right one, falling back to the other side when the
                        // preferred segment is missing or vertical.
                        if (profileNode is BottomLeftProfileNode)
                        {
                            segment1Direction = _frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();

                            bottomSegment1 = _frame.SearchBottomProfileSegment(profileNode.LeftSegmentUID);
                            if (bottomSegment1 == null || bottomSegment1.Pitch.Is90Or270Angle())
                            {
                                var another = _frame.SearchBottomProfileSegment(profileNode.RightSegmentUID);
                                if (another != null)
                                {
                                    bottomSegment1 = another;
                                }
                            }
                        }
                        else
                        {
                            segment1Direction = _frame.CommonWallFrameInfo.EndToStartDirection.GetXYZ();

                            bottomSegment1 = _frame.SearchBottomProfileSegment(profileNode.RightSegmentUID);
                            if (bottomSegment1 == null || bottomSegment1.Pitch.Is90Or270Angle())
                            {
                                var another = _frame.SearchBottomProfileSegment(profileNode.LeftSegmentUID);
                                if (another != null)
                                {
                                    bottomSegment1 = another;
                                }
                            }
                        }

                        // With isCornerRidge false this returns bottomSegment1 unchanged, or
                        // throws on null, which the outer catch absorbs.
                        var segmentOnLeft = GetSegmentForParameterValues(profileNode, bottomSegment1, false);

                        if (segmentOnLeft != null)
                            bottomSegment1 = segmentOnLeft;
                        

                        if (bottomSegmentOpposite == null)
                        {
                            // The opposite segment is always looked up here; the call also sets
                            // searchOnRight false when bottomSegment1 is the node's left segment.
                            bottomSegmentOpposite = FindOtherSegmentBottom(profileNode, bottomSegment1, ref searchOnRight);
                        }

                        // segmentSide tells which end of bottomSegment1 the ridge is on and is
                        // flipped if the segments get swapped.
                        var insertCurve = GetInsertCurve(ridge, profileNode, bottomSegment1, segment1Direction, out int segmentSide, _ridgeSymbol, null);                        

                        //Stud positioning
                        bool isCripple = false;
                        int countOfRidgeBeams = 2;
                        var needsPlaceVerticalStud = !OrientedXyzBoxUtils.IsLineIntersectingBoxes(insertCurve, _openingBoxes, true);
                        // A null opposite segment throws here and ends the update through the
                        // outer catch.
                        var isCornerRidge = profileNode.NeedsVerticalStud || (bottomSegment1.Pitch.Is90Or270Angle() || bottomSegmentOpposite.Pitch.Is90Or270Angle());
                        // Same counts as the top case, read from the bottom cripple, bottom corner
                        // cripple and bottom corner settings.
                        if (!needsPlaceVerticalStud)
                        {
                            countOfRidgeBeams = _frame.DefaultFrameInfo.RidgeSettings.RidgeSettings.BottomCrippleRidgeCount;
                            isCripple = isCornerRidge;
                            if (isCripple)
                            {
                                countOfRidgeBeams = _frame.DefaultFrameInfo.RidgeSettings.RidgeSettings.BottomCornerCrippleRidgeCount;
                            }
                        }
                        else if (isCornerRidge)
                        {
                            countOfRidgeBeams = _frame.DefaultFrameInfo.RidgeSettings.RidgeSettings.BottomCornerRidgeCount;
                        }

                        //Stud positioning
                        bool placeOnTwoSegments = countOfRidgeBeams > 1;
                        ProfileSegment profileSegment1 = bottomSegment1;
                        ProfileSegment profileSegment2 = bottomSegmentOpposite;//Vector exchange 
                        // Swapped only when the main segment is not the node's left one and more
                        // than one beam is planned.
                        if (searchOnRight & placeOnTwoSegments)
                        {
                            SwapUtills.Swap(ref profileSegment1, ref profileSegment2);
                            segmentSide = (segmentSide + 1) % 2;
                        }

                        if (isCornerRidge)
                        {
                            placeOnTwoSegments = false;
                        }

                        // The cast gives null when the chosen segment is not a
                        // BottomProfileSegment.
                        segmentOnLeft = FixSegmentForParameterValuesWhenCornerRidge(isCornerRidge, bottomSegment1, bottomSegmentOpposite, segmentOnLeft) as BottomProfileSegment;

                        // When true, every slot below removes the ridge's beams rather than
                        // placing them.
                        bool removeRidgeFromSegment = IsRidgeOnCutByOpeningProfileEnds(segmentSide, profileSegment1, profileSegment2);

                        XYZ placeOnTwoSegmentsDirection = null;

                        //Adding single stud
                        if (isCornerRidge && !isCripple)
                        {
                            //Adding stepped ridge
                            new RidgeBlockUpdater(_frameManager, _openingBoxes).CreateUpdate(ridge, profileNode, _frame.DefaultFrameInfo.RidgeSettings.SteppedBottomPlateRidge, Get(profileSegment1, profileSegment2, profileNode, _fv.BottomToTop.Negate(), _fv));
                            
                            // Corner ridges outside openings are fully built by the block updater
                            // with the stepped bottom-plate settings, whose direction is the
                            // frame's top-to-bottom direction.
                            return;
                        }
                        else if (!isCornerRidge && needsPlaceVerticalStud)
                        {
                            //Single bottom non steep ridge
                            new NonSteepedRidgeUpdater(_frameManager, _frameManager.GetBoxes(), _frame.DefaultFrameInfo.RidgeSettings.SimpleBottomPlateRidge).CreateUpdate(ridge, profileNode);

                            // Plain bottom ridges get their plate gap with the simple bottom-plate
                            // settings.
                            new PlatesGapWhenRidgesBetweenCustomManager(_frameManager).CreateUpdateRidgeGap(new RidgeGapInfo { CountOfRidgeBeams = countOfRidgeBeams, SegmentOnRight = profileSegment2, SegmentOnLeft = profileSegment1, Ridge = ridge, RidgeBlock = _frame.DefaultFrameInfo.RidgeSettings.SimpleBottomPlateRidge });
                            return;
                        }

                        // As for the top, only opening ridges get here, and the loop runs once
                        // with i = 0.
                        countOfRidgeBeams = 1;

                        //Adding multiple studs
                        for (int i = 0; i < countOfRidgeBeams; i++)
                        {
                            // Same parity rule as the top case, written with modulo instead of the
                            // extension helpers.
                            bool odd = (countOfRidgeBeams % 2 == 0 && i % 2 == 0) || (countOfRidgeBeams % 2 == 1 && (i % 2 == 1 || i == 0));
                            bool isEven = !odd;
                            

                            if (placeOnTwoSegments)
                            {
                                if (isEven)
                                {
                                    insertCurve = GetInsertCurve(ridge, profileNode, profileSegment2, segment1Direction.Negate(), out int segmentSide2, _ridgeSymbol, (segmentSide + 1) % 2);
                                    segmentOnLeft = GetSegmentForParameterValues(profileNode, profileSegment2, isCornerRidge);
                                }
                                else
                                {
                                    segmentOnLeft = GetSegmentForParameterValues(profileNode, profileSegment1, isCornerRidge);
                                }                                
                            } 
                            
                            // The top spreading helper is reused, since the sideways offsets do
                            // not depend on the plate.
                            var translatedInsertCurve = GetTopRidgeInsertLine(insertCurve, countOfRidgeBeams, i, placeOnTwoSegmentsDirection);

                            // Trimming to the bottom plate curve only happens for beams shifted
                            // sideways, that is for a count above 1.
                            if (countOfRidgeBeams > 1)
                                if (isEven)
                                {
                                    translatedInsertCurve = FixBottomRidgeCurveWhenPushedToSide(translatedInsertCurve, GetBottomSegmentCurve(profileSegment2), profileNode.Ridge);
                                }
                                else
                                {
                                    translatedInsertCurve = FixBottomRidgeCurveWhenPushedToSide(translatedInsertCurve, GetBottomSegmentCurve(profileSegment1), profileNode.Ridge);
                                }                            

                            FamilyInstance existingBeam = null;
                            try
                            {
                                // A missing slot or unresolvable beam throws and leaves
                                // existingBeam null, so a new beam is created.
                                existingBeam = ridge.ProfileCurve.FramingBeamsMngr.FramingBeams[++ridgeBeamCounter].GetBeam(_doc) as FamilyInstance;
                            }
                            catch
                            {
                            }
                            if (!removeRidgeFromSegment && !BeamCreator.IsBeamLocked(existingBeam))
                            {
                                var rotate180Ridge = GetRotate180(placeOnTwoSegments, countOfRidgeBeams, i, odd);

                                if (!OrientedXyzBoxUtils.IsLineIntersectingBoxes(translatedInsertCurve, _openingBoxes, true))
                                {
                                    // For bottom nodes the slope source goes in the bottom
                                    // parameter, and the top one is null.
                                    CreateUpdateRidge(ridge, profileNode, existingBeam, translatedInsertCurve, null, segmentOnLeft, true, true, ridgeBeamCounter, rotate180Ridge, GetRidgeSide(odd, countOfRidgeBeams, i));
                                }
                                else if (_frame.DefaultFrameInfo.RidgeSettings.IsBottomCrippleOrCornerCripple())
                                {
                                    //Cripple ridge

                                    bool removeAllCripples = true;

// Casts from the lower end of the shifted line upward along the frame's bottom-to-top direction,
// looking for an element or opening header edge.
var pointAndElement = OpeningUpdater.OverlayManagerSingelton?.Intersector?.IntersectWithElementOrOpeningEdgeHeader(translatedInsertCurve.GetEndPoint(0), _frame.CommonWallFrameInfo.FrameV.BottomToTop, string.Empty, MideLia.Revit.FramingExtensions4D.Classes.Mark.StudType.RidgeStud, _frameHost.Fv.Normal, false);
if(pointAndElement != null)
                                    {
                                        removeAllCripples = false;
                                        if (isCripple)
                                        {
                                            // Corner opening ridges use the custom corner cripple
                                            // updater with the stepped bottom-plate settings.
                                            new CornerCrippleRidgeUpdaterCustom(_frameManager, _openingBoxes, pointAndElement).CreateUpdate(ridge, profileNode, _frame.DefaultFrameInfo.RidgeSettings.SteppedBottomPlateRidge, Get(profileSegment1, profileSegment2, profileNode, _fv.BottomToTop.Negate(), _fv));
                                        }
                                        else
                                        {
                                            // Non-corner opening ridges get a bottom cripple up to
                                            // the hit point.
                                            new BottomCrippleRidgeUpdater(_frameManager, _frameManager.GetBoxes(), pointAndElement, _frame.DefaultFrameInfo.RidgeSettings.CrippledBottomPlateRidge).CreateUpdate(ridge, profileNode);
                                        }
                                    }

                                    if (removeAllCripples)
                                    {                                        
                                        // Reached when the cast found nothing; unlike the top
                                        // case, the bottom path does not check separately whether
                                        // cripples are turned off, it only gets here when they are
                                        // on.
                                        ridge.ProfileCurve.RemoveAllBeams(_doc);
                                    }
                                }
                            }
                            else if (removeRidgeFromSegment)
                            {                                
                                // A ridge cut by the opening profile ends loses all its beams.
                                ridge.RemoveAllBeams(_doc);
                            }
                        }

                        if(!isCornerRidge && !isCripple)
                        {
                            // After the early returns, this gap is created only for non-corner
                            // opening ridges, with the cripple bottom-plate settings.
                            new PlatesGapWhenRidgesBetweenCustomManager(_frameManager).CreateUpdateRidgeGap(new RidgeGapInfo { CountOfRidgeBeams = countOfRidgeBeams, SegmentOnRight = profileSegment2, SegmentOnLeft = profileSegment1, Ridge = ridge, RidgeBlock = _frame.DefaultFrameInfo.RidgeSettings.CrippledBottomPlateRidge });
                        }
                    }
                    else if (ridge.ProfileCurve != null && profileNode.Deleted)
                    {                        
                        // A deleted bottom node keeps its Ridge but loses its beams.
                        ridge.RemoveAllBeams(_doc);
                    }
                }
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// Finds the bottom segment across the node from topSegment1: the node's other segment UID
        /// first, then the neighbour in the frame's bottom plate list. otherIsOnLeft is set false
        /// only when topSegment1 is the node's left segment. A null topSegment1 or an out-of-range
        /// neighbour index is swallowed and gives null.
        /// </summary>
        private ProfileSegment FindOtherSegmentBottom(BottomProfileNode profileNode, ProfileSegment topSegment1, ref bool otherIsOnLeft)
        {
            ProfileSegment topSegment2 = null;
            try
            {
                if (topSegment1.UID == profileNode.LeftSegmentUID)
                {
                    otherIsOnLeft = false;
                    topSegment2 = _frame.SearchBottomProfileSegment(profileNode.RightSegmentUID);
                    if (topSegment2 == null)
                    {
                        List<ProfileSegment> seg = _frame.GetBottomPlateSegments(true);
                        int index = seg.FindIndex(x => x.UID == topSegment1.UID);
                        try
                        {
                            // The next entry in the bottom plate list stands in for a missing
                            // right segment.
                            topSegment2 = seg[index + 1];
                        }
                        catch
                        {
                        }
                    }
                }
                else if (topSegment1.UID == profileNode.RightSegmentUID)
                {
                    topSegment2 = _frame.SearchBottomProfileSegment(profileNode.LeftSegmentUID);
                    if (topSegment2 == null)
                    {
                        List<ProfileSegment> seg = _frame.GetBottomPlateSegments(true);
                        int index = seg.FindIndex(x => x.UID == topSegment1.UID);
                        try
                        {
                            // The previous entry stands in for a missing left segment; for the
                            // first entry the index is -1 and the result stays null.
                            topSegment2 = seg[index - 1];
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

            return topSegment2;
        }

        /// <summary>
        /// For ridge parameter values information should be got from another segment
        /// </summary>        
        private ProfileSegment GetSegmentForParameterValues(BottomProfileNode profileNode, ProfileSegment currentSegment, bool isCornerRidge)
        {
            // Same search as the top overload but through the bottom segment lookup: only a corner
            // ridge whose segment has no beam tries the node's left and then its right segment,
            // and a null lookup makes it return null.
            ProfileSegment topSegment = currentSegment;
            var jack = currentSegment.GetAllBeams(_doc).FirstOrDefault();

            if (jack == null && isCornerRidge)
            {
                try
                {
                    topSegment = _frame.SearchBottomProfileSegment(profileNode.LeftSegmentUID);
                    jack = topSegment.GetAllBeams(_doc).FirstOrDefault();                    
                }
                catch
                {

                }

                if (jack == null)
                {
                    try
                    {
                        topSegment = _frame.SearchBottomProfileSegment(profileNode.RightSegmentUID);
                        jack = topSegment.GetAllBeams(_doc).FirstOrDefault();
                    }
                    catch
                    {

                    }
                }                    
            }
            
            return topSegment;
        }

        /// <summary>
        /// Computes ridge lines for all top nodes, then all bottom nodes, then marks the highest
        /// ridges; SetHighestRidges reads the ridge curves, so it has to come last.
        /// </summary>
        public void AutoCreateRidgeStuds(CurveArray profile)
        {            
            CreateTopRidges();            
                        
            List<OrientedXYZBox> openingBoxes = new List<OrientedXYZBox>();

            openingBoxes.AddRange(_openingBoxes);

            var boxes = OrientedXyzBoxUtils.GetRidgeBoxes(_doc, _frame.TopProfileNodes, this._frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), this._frame.CommonWallFrameInfo.FrameV.Normal, this._frameHost);

            openingBoxes.AddRange(boxes);            
        
            CreateBottomRidges();                        

            SetHighestRidges(_frame);
        }

        /// <summary>
        /// Marks the top nodes whose ridge end is highest along the frame's bottom-to-top axis, and
        /// the bottom nodes whose ridge end is lowest along it. Heights are signed distances from
        /// the origin, grouped with a tolerant double comparer, so several nodes at equal height
        /// are all flagged. Example: top ends at 3.0, 4.5 and 4.5 flag the two at 4.5. The flag is
        /// only set here, never cleared.
        /// </summary>
        public static void SetHighestRidges(TotalFrame frame)
        {
            try
            {
                frame?.TopProfileNodes?
                    .Where(n => n.Ridge?.ProfileCurve != null)
                    .Select(n => new cr<TopProfileNode, XYZ>(n, n.Ridge.ProfileCurve.GetEndPoint()))
                    .GroupBy(n => PointUtils.GetDistanceInVerctorWithSign(XYZ.Zero, n.Point, frame.CommonWallFrameInfo.FrameV.BottomToTop), new DoubleEqualityComparer())
                    .OrderBy(n => n.Key)
                    .LastOrDefault()?
                    .ForEachExt(r => r.Node.IsHighestRidge = true);

                frame?.BottomProfileNodes?
                    .Where(n => n.Ridge?.ProfileCurve != null)
                    .Select(n => new cr<BottomProfileNode, XYZ>(n, n.Ridge.ProfileCurve.GetEndPoint()))
                    .GroupBy(n => PointUtils.GetDistanceInVerctorWithSign(XYZ.Zero, n.Point, frame.CommonWallFrameInfo.FrameV.BottomToTop), new DoubleEqualityComparer())
                    .OrderBy(n => n.Key)
                    .FirstOrDefault()?
                    .ForEachExt(r => r.Node.IsHighestRidge = true);

            }
            catch
            {
            }
        }

        /// <summary>
        /// Rebuilds the Ridge line of the top nodes it processes from the geometry. For each node
        /// it picks a sloped top segment, takes one end of its plate insert line, projects it onto
        /// the frame plane and casts an unbound vertical line through the host profile. The lowest
        /// and highest hits bound the ridge, and the segment UIDs at both ends are stored on it.
        /// </summary>
        private void CreateTopRidges()
        {
            try
            {
                TopProfileNode profileNodeLeft = null;
                TopProfileNode profileNodeRight = null;

                try
                {
                    // The last left node and the last right node in the list; the loop below uses
                    // them to skip one node.
                    profileNodeLeft = _frame.TopProfileNodes.FindLast(x => x is TopLeftProfileNode);
                    profileNodeRight = _frame.TopProfileNodes.FindLast(x => x is TopRightProfileNode);
                }
                catch 
                {
                }

                // With fewer than two nodes there is no pair of segments to form a ridge between,
                // so nothing is changed.
                if (_frame.TopProfileNodes.Count < 2)
                {

                    return;
                }

                foreach (var profileNode in _frame.TopProfileNodes)
                {
                    if (profileNode != null && profileNode.Deleted == false)
                    {
                        // Skips the last right node while the last left node exists and is not
                        // deleted; all other non-deleted nodes are processed.
                        if (profileNodeLeft == null || profileNodeRight == null || profileNodeRight.UID != profileNode.UID || profileNodeLeft.Deleted) //Check if for both sides
                        {
                            XYZ segment1Direction = this._frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();

                            TopProfileSegment topSegment1 = null;

                            if (profileNode is TopLeftProfileNode)
                            {
                                topSegment1 = _frame.SearchTopProfileSegment(profileNode.LeftSegmentUID);
                                // A left node falls back to its right segment when the left one is
                                // missing or vertical; a right node below falls back only when its
                                // right segment is missing.
                                if (topSegment1 == null || (topSegment1 != null && topSegment1.Pitch.IsDoublesEqual(Math.PI / 2.0)
                                    || topSegment1.Pitch.IsDoublesEqual(Math.PI * 3.0 / 2.0)))
                                {
                                    topSegment1 = _frame.SearchTopProfileSegment(profileNode.RightSegmentUID);
                                }
                            }
                            else
                            {
                                topSegment1 = _frame.SearchTopProfileSegment(profileNode.RightSegmentUID);
                                if (topSegment1 == null)
                                {
                                    topSegment1 = _frame.SearchTopProfileSegment(profileNode.LeftSegmentUID);
                                }
                            }                            

                            if (topSegment1 != null)
                            {
                                int endPointNeeded = 0;

                                // Default is the raw segment line; it is replaced by the plate
                                // insert line at the last connectable beam centre when that can be
                                // built.
                                Curve curveOnWhichToProject = topSegment1.ProfileCurve.GetLine();

                                bool wasInsertCurveConstructedSmoothly = false;

                                try
                                {
                                    var l = new TopProfileInsertLineCalculator(_frameManager, 0).GetTopInsertCurve(topSegment1, PlateInsertLineType.LastConnectableBeamCenter);

                                    if(l != null)
                                    {
                                        // Records that the end point comes from the insert line,
                                        // so it later replaces the highest intersection as the
                                        // ridge top.
                                        wasInsertCurveConstructedSmoothly = true;
                                        curveOnWhichToProject = l;
                                    }
                                }
                                catch
                                {
                                }                                

                                var profCurvePoint1 = curveOnWhichToProject.GetEndPoint(0);
                                var profCurvePoint2 = curveOnWhichToProject.GetEndPoint(1);

                                Line lineObj = LineUtils.NewLineUnbound(XYZ.Zero, segment1Direction);

                                XYZ pointProject1 = lineObj.GetPointProjected(profCurvePoint1);
                                XYZ pointProject2 = lineObj.GetPointProjected(profCurvePoint2);

                                if (pointProject1 != null && pointProject2 != null)
                                {
                                    //Case when the order is 2, 1
                                    if (VectorUtils.GetVector(pointProject1, pointProject2).IsAlmostEqualTo(segment1Direction))
                                    {
                                        endPointNeeded = 1;
                                    }                                    
                                    // The base class picks which end of the curve belongs to this
                                    // node, and that result is the index used below.
                                    endPointNeeded = GetNeededEndPontForProfileNode(profileNode, curveOnWhichToProject);
                                }

                                
                                var ridgeStartPoint = curveOnWhichToProject.GetEndPoint(endPointNeeded);                                
                                // The plane goes through the start of the host's first profile
                                // curve with the frame normal, so the start point is moved into
                                // the wall's plane before the cast.
                                Plane calculations = PlaneUtils.NewPlane(this._frame.CommonWallFrameInfo.FrameV.Normal, this._frameManager.FrameHostProfile.Profile[0].GetEndPoint(0));                                
                                ridgeStartPoint = ProjectionUtils.PointProjectionOnPlane(calculations, ridgeStartPoint);

                                var insertDirection = this._frame.CommonWallFrameInfo.FrameV.BottomToTop;
                                Line ridgeLine = LineUtils.NewLineUnbound(ridgeStartPoint, insertDirection);

                                var intersections = new List<XYZ>();                                

                                if (ridgeLine != null)
                                {
                                    var intersector = new ProfileCurveModelIntersectManager(this._frameManager.FrameHostProfileCurveModel, _frameManager.DatumPlane);
                                    // Each place where the vertical line crosses the host profile
                                    // becomes a candidate ridge end.
                                    var points = intersector.Intersect(ridgeLine);

                                    if (points != null && points.Count > 0)
                                    {                                        
                                        var directionComparer = new XYZ_ByDirectionComparer(insertDirection);                                        
                                        // Sorting along the insert direction puts the lowest hit
                                        // first and the highest last, which the bounded line below
                                        // relies on.
                                        points.Sort(directionComparer);
                                                                                                                                                                                                 
                                        intersections = _frameManager.DatumPlane.PushPointsOnPlane(points);                                        
                                    }
                                }
                                
                                var symbol = _frameManager.FramingSymbols.VerticalStudSymbol.Symbol;                              

                                // A user cancel leaves the remaining nodes with their previous
                                // ridges.
                                if (Progress.IsShown && Progress.WasTerminatedByUser)
                                {
                                    return;
                                }

                                //Changes topBottomProfile nodes
                                if (profileNode.Ridge == null)
                                {
                                    // At least two hits are needed for a bounded line; with fewer,
                                    // an existing ridge keeps its old curve.
                                    if (intersections.Count >= 2)
                                    {
                                        var last = intersections.Last();

                                        if (wasInsertCurveConstructedSmoothly)
                                        {
                                            // The insert-line end replaces the highest hit because
                                            // that point already sits on the plate insert line.
                                            last = curveOnWhichToProject.GetEndPoint(endPointNeeded);//Because did not mess with top extension
                                        }

                                        profileNode.Ridge = new Ridge(LineUtils.NewLineBound(intersections.First(), last), 0, symbol);
                                    }                                    
                                }
                                else
                                {
                                    if (intersections.Count >= 2)
                                    {
                                        var last = intersections.Last();

                                        if (wasInsertCurveConstructedSmoothly)
                                        {
                                            last = curveOnWhichToProject.GetEndPoint(endPointNeeded);//Because did not mess with top extension
                                        }

                                        // Reusing the existing Ridge keeps the beams already
                                        // linked to its profile curve.
                                        profileNode.Ridge.ProfileCurve.SetCurve(LineUtils.NewLineBound(intersections.First(), last));
                                    }                                    
                                }
                                
                                // The lowest hit identifies the bottom segment the ridge stands
                                // on; an empty hit list throws here and ends the whole top pass
                                // through the outer catch.
                                var bottomSeg = ConnectsToTopBottomProfileHelper.GetFromFrame(_frame, 0).GetConnectedBottomSegmentUid(intersections.First());
                                //Changing uid of top and bottom profiles
                                profileNode.Ridge.BottomUID = bottomSeg;
                                // The segment that produced the ridge is stored as its top end.
                                profileNode.Ridge.TopUID = topSegment1.UID;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Bottom-plate counterpart of CreateTopRidges: it walks the bottom nodes with the same
        /// skip rule, casts the same vertical line, and stores the segment UIDs at both ends. Here
        /// the insert-line end replaces the lowest hit, not the highest, when the smoothed insert
        /// line was built.
        /// </summary>
        private void CreateBottomRidges()
        {
            try
            {
                BottomProfileNode profileNodeLeft = null;
                BottomProfileNode profileNodeRight = null;
                try
                {
                    profileNodeLeft = _frame.BottomProfileNodes.FindLast(x => x is BottomLeftProfileNode);
                    profileNodeRight = _frame.BottomProfileNodes.FindLast(x => x is BottomRightProfileNode);

                }
                catch 
                {
                }

                // Fewer than two bottom nodes leaves all bottom ridges unchanged.
                if (_frame.BottomProfileNodes.Count < 2)
                {

                    return;
                }

                foreach (var profileNode in _frame.BottomProfileNodes)
                {
                    if (profileNode != null && profileNode.Deleted == false)
                    {
                        // Same skip rule as the top pass, here for the last right bottom node.
                        if (profileNodeLeft == null || profileNodeRight == null || profileNodeRight.UID != profileNode.UID || profileNodeLeft.Deleted) //Check if for both sides
                        {
                            XYZ segment1Direction = this._frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();

                            ProfileSegment topSegment1 = null;

                            if (profileNode is BottomLeftProfileNode)
                            {
                                topSegment1 = _frame.SearchBottomProfileSegment(profileNode.LeftSegmentUID);
                                if (topSegment1 == null || (topSegment1 != null && topSegment1.Pitch.IsDoublesEqual(Math.PI / 2.0)
                                    || topSegment1.Pitch.IsDoublesEqual(Math.PI * 3.0 / 2.0)))
                                {
                                    topSegment1 = _frame.SearchBottomProfileSegment(profileNode.RightSegmentUID);
                                }
                            }
                            else
                            {
                                topSegment1 = _frame.SearchBottomProfileSegment(profileNode.RightSegmentUID);
                                if (topSegment1 == null)
                                {
                                    topSegment1 = _frame.SearchBottomProfileSegment(profileNode.LeftSegmentUID);
                                }
                            }                            

                            if (topSegment1 != null)
                            {
                                int endPointNeeded = 0;

                                Curve curveOnWhichToProject = topSegment1.ProfileCurve.GetLine();

                                bool wasInsertCurveConstructedSmoothly = false;

                                try
                                {
                                    // Uses the bottom insert line at the last connectable beam
                                    // centre; on failure the raw segment line is kept.
                                    var l = new BottomProfileInsertLineCalculator(_frameManager, 0).GetBottomSegmentInsertCurve2(topSegment1, PlateInsertLineType.LastConnectableBeamCenter);

                                    if (l != null)
                                    {
                                        wasInsertCurveConstructedSmoothly = true;
                                        curveOnWhichToProject = l;
                                    }
                                }
                                catch
                                {
                                }                                

                                var profCurvePoint1 = curveOnWhichToProject.GetEndPoint(0);
                                var profCurvePoint2 = curveOnWhichToProject.GetEndPoint(1);

                                Line lineObj = LineUtils.NewLineUnbound(XYZ.Zero, segment1Direction);

                                XYZ pointProject1 = lineObj.GetPointProjected(profCurvePoint1);
                                XYZ pointProject2 = lineObj.GetPointProjected(profCurvePoint2);

                                if (pointProject1 != null && pointProject2 != null)
                                {
                                    //Case when the order is 2, 1
                                    if (VectorUtils.GetVector(pointProject1, pointProject2).IsAlmostEqualTo(segment1Direction))
                                    {
                                        endPointNeeded = 1;
                                    }

                                    // Only the base class choice of end point is kept for the
                                    // projection below.
                                    endPointNeeded = GetNeededEndPontForProfileNode(profileNode, curveOnWhichToProject);
                                }

                                
                                var ridgeStartPoint = curveOnWhichToProject.GetEndPoint(endPointNeeded);                                
                                // The start point is projected onto the wall plane through the
                                // start of the host's first profile curve.
                                Plane calculations = PlaneUtils.NewPlane(this._frame.CommonWallFrameInfo.FrameV.Normal, this._frameManager.FrameHostProfile.Profile[0].GetEndPoint(0));                                
                                ridgeStartPoint = ProjectionUtils.PointProjectionOnPlane(calculations, ridgeStartPoint);

                                var insertDirection = this._frame.CommonWallFrameInfo.FrameV.BottomToTop;
                                Line ridgeLine = LineUtils.NewLineUnbound(ridgeStartPoint, insertDirection);


                                var intersections = new List<XYZ>();

                                if (ridgeLine != null)
                                {
                                    var intersector = new ProfileCurveModelIntersectManager(this._frameManager.FrameHostProfileCurveModel, _frameManager.DatumPlane );
                                    var points = intersector.Intersect(ridgeLine);

                                    if (points != null && points.Count > 0)
                                    {                                        
                                        var directionComparer = new XYZ_ByDirectionComparer(insertDirection);                                        
                                        // Sorted lowest to highest along the bottom-to-top
                                        // direction, so First is the bottom end of the ridge.
                                        points.Sort(directionComparer);

                                        intersections = _frameManager.DatumPlane.PushPointsOnPlane(points);                                                                                
                                    }
                                }
                                
                                var symbol = _frameManager.FramingSymbols.VerticalStudSymbol.Symbol;

                                // A user cancel ends the pass and leaves the later nodes
                                // untouched.
                                if (Progress.IsShown && Progress.WasTerminatedByUser)
                                {
                                    return;
                                }

                                //Changes topBottomProfile nodes
                                if (profileNode.Ridge == null)
                                {
                                    if (intersections.Count >= 2)
                                    {
                                        var first = intersections.First();

                                        if (wasInsertCurveConstructedSmoothly)
                                        {
                                            // The bottom insert-line end replaces the lowest hit,
                                            // because that point already lies on the bottom plate
                                            // insert line.
                                            first = curveOnWhichToProject.GetEndPoint(endPointNeeded);// Because did not mess with top extension
                                        }

                                        profileNode.Ridge = new Ridge(LineUtils.NewLineBound( first, intersections.Last()), 0, symbol);
                                    }
                                }
                                else
                                {
                                    if (intersections.Count >= 2)
                                    {
                                        // On update the bound line runs from the lowest hit (or
                                        // the smoothed end point) up to the highest, as a new
                                        // ridge does.
                                        var first = intersections.First();

                                        if (wasInsertCurveConstructedSmoothly)
                                        {
                                            first = curveOnWhichToProject.GetEndPoint(endPointNeeded); //Because did not mess with top extension
                                        }

                                        profileNode.Ridge.ProfileCurve.SetCurve(LineUtils.NewLineBound(first, intersections.Last()));
                                    }                                    
                                }
                            
                                // The segment that produced the ridge becomes its bottom end.
                                profileNode.Ridge.BottomUID = topSegment1.UID;
                                // The top segment is looked up from the highest hit. An empty
                                // intersection list throws here, and the outer catch ends the
                                // whole bottom pass.
                                profileNode.Ridge.TopUID = ConnectsToTopBottomProfileHelper.GetFromFrame(_frame, 0).GetConnectedTopSegmentUid(intersections.Last());
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }
    }       
}
