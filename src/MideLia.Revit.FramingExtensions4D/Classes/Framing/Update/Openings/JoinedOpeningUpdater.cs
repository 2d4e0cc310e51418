/*
 * Builds or refreshes the bottom trimmer managers under the sills of a joined opening, working
 * through each shared sill segment and reusing managers already stored on the opening by position
 * before adding new ones. Each segment is handled in two passes: the first places a left and a
 * right trimmer at the sill ends, and the second shortens the sill line by the first-pass widths
 * and places an inner pair, which may be skipped or given a zero-beam clone of its type. Before
 * the loop, the stored list is created or cut back to the most slots the passes can fill. Each
 * manager is tagged with its segment's Uid so the second pass can find the first-pass widths.
 * Managers are built on a vertical probe line rising from a sill end, then filled by a
 * BottomTrimmerJoinedOpeningUpdaterCustom when the sill bottom checks valid, or deleted otherwise.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using Ac.ProgressBar;
using MideLia.Revit.FramingExtensions4D.Classes.AcadApp;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Settings;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Windows;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Common;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Symbols;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SillConfiguration;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SillConfiguration.Parameters;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Trimmer;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Utility;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Classes.Utils.UpdaterUtils;
using MideLia.Revit.FramingExtensions4D.Classes.Vectors;
using MideLia.Revit.FramingExtensions4D.Classes.Walls;
using MideLia.Revit.FramingExtensions4D.Frame;
using MideLia.ElementUtils;
using MideLia.Geometry;
using Curve = Autodesk.Revit.DB.Curve;
using XYZ = Autodesk.Revit.DB.XYZ;
using Line = Autodesk.Revit.DB.Line;
using MideLia.Geometry.Comparers;
using MideLia.Revit.FramingExtensions4D.Classes.Intersect;
using MideLia.Revit.FramingExtensions4D.Classes.Tetris.Joins;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.Validation;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.JJF_Probe;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.NewVersionDirections;
using MideLia.Revit.Frame2;
using MideLia.Revit.FramingDimensioning.DataClasses.Profiles;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
    public partial class JoinedOpeningUpdater : InBetweenBase
    {
        private readonly Level _frameHostLevel;
        /// <summary>
        /// Handed to each BottomTrimmerJoinedOpeningUpdaterCustom that places the trimmer beams.
        /// </summary>
        private readonly WallFramingManager _wallFramingManager;
        /// <summary>
        /// Core layer width passed with each custom trimmer definition when its first family symbol
        /// is chosen for a new trimmer segment.
        /// </summary>
        private readonly double _coreLayerWidth;
        /// <summary>
        /// Shared with every BottomTrimmerJoinedOpeningUpdaterCustom built here and with the sill
        /// bottom validity check.
        /// </summary>
        private readonly ProfileIntersectionProvider _intersectManager;
        private JoinedOpeningCalculationModel _calculationModel;
        private readonly List<VerticalFrameSegment> _verticalSegmenstForCripples;
        private readonly FamilySymbol _verticalStudFS;
        private JoinedFrameOpening _jOpening;

        /// <summary>
        /// Returns true only when the user cancels through the progress display. It returns false
        /// both on completion and when the outer catch swallows an exception, for example a segment
        /// with no matching in-between. Managers already processed stay in place.
        /// </summary>
        public bool CreateUpdateBottomTrimmers(JoinedFrameOpening jOpening, OpeningSymbols openingSymbols)
        {
            try
            {
                // Must run first: it ensures the list exists and drops stored managers beyond the
                // slot count, because slots below are matched to stored managers by position
                // through curIndex.
                InitBottomTrimmersRemoveIfHasMoreThanNeeded(jOpening);

                // Slot index into jOpening.BottomTrimmerManagers. It runs across all segments and
                // passes in the order left, right, second left, second right, so a rerun with the
                // same layout meets the same stored managers at the same positions.
                int curIndex = 0;
                foreach (var sharedSillSegment in jOpening.SillPool.SharedSegments)
                {
                    SharedSegmentAndSill openingSill = sharedSillSegment;

                    // Sill segment line in frame coordinates; endpoint 0 feeds the left trimmer
                    // and endpoint 1 the right one, through GetTempBottomTrimerLine.
                    var originalSillLine = sharedSillSegment.SharedSegment.GetOriginalLine(_frameVectors);


                    // The left in-between is the one whose right item is the first opening sharing
                    // this segment; the right in-between mirrors this with the last opening. If
                    // none matches, Find yields null and the first member access below throws into
                    // the outer catch.
                    InBetweenVerticalOpeningJoin leftInBetween = _inBetweens.Find(x => x.InBetween.Right.Item == sharedSillSegment.SharedSegment.SharedSegment.SharedBetween.First());
                    InBetweenVerticalOpeningJoin rightInBetween = _inBetweens.Find(x => x.InBetween.Left.Item == sharedSillSegment.SharedSegment.SharedSegment.SharedBetween.Last());



                    // Both start true. In the outermost case they are set false on the second
                    // pass, which skips that side's slot. In the door case they are set false and
                    // then reset to true after the type is nulled.
                    var addLeftCustomTrimmerBlock = true;
                    var addRightCustomTrimmerBlock = true;

                    // Pass 0 places the outer trimmer pair at the sill ends; pass 1 places an
                    // inner pair between them.
                    for (int j = 0; j < 2; j++)
                    {
                        // Cancelling returns true at once and leaves managers already updated in
                        // place.
                        if (Progress.IsShown)
                            if (Progress.WasTerminatedByUser)
                                return true;


                        // The sill line is shortened by the widths of the left-side and right-side
                        // managers attached to this segment. Example: a 3.0 long line with
                        // attached widths 0.15 and 0.10 becomes 2.75 long, so the inner trimmers
                        // land beside the outer ones.
                        if (j == 1)
                        {
                            try
                            {
                                // First throws when no attached manager has the requested side;
                                // the empty catch then keeps the unshortened line for this pass.
                                var rightStublength = jOpening.BottomTrimmerManagers.FindAll(x => x.AttachedToUid == sharedSillSegment.Uid).First(x => x.LeftStuds.Side == FrameSide.Left).GetWidth(Frame, _doc);
                                var rightStublength2 = jOpening.BottomTrimmerManagers.FindAll(x => x.AttachedToUid == sharedSillSegment.Uid).First(x => x.LeftStuds.Side == FrameSide.Right).GetWidth(Frame, _doc);
                                originalSillLine = originalSillLine.LengthenLine(-rightStublength, -rightStublength2);
                            }
                            catch
                            {

                            }
                        }

                        // Left type: the outermost in-between takes it from the first opening's
                        // own settings and gets a manager only on pass 0. Inner in-betweens take
                        // it from their bottom trimmer config.
                        CustomConnectionBase leftType = null;
                        if (leftInBetween.IsMostLeftInBetweenInJoinedOpening)
                        {
                            addLeftCustomTrimmerBlock = j == 0;
                            var op = jOpening.FindFrameOpening(sharedSillSegment.SharedSegment.SharedSegment.SharedBetween.First());
                            leftType = op.OpeningSettings.CustomBottomTrimmerType.Left;
                        }
                        else
                        {

                            
                            // When either side of the in-between is a door and the config allows
                            // only one manager, one type is picked by door or window on both
                            // passes. Otherwise Pick chooses by whether the left side is a door
                            // and by the pass number.
                            var twoDifferentManagers = AnySideOfInBetweenIsDoor(leftInBetween.InBetween, jOpening) && leftInBetween.Config.BottomTrimmer.DoNotPlaceTwoDifferentTrimmerManagersOnlySingleDoorOrWindow;
                            
                            
                            if (twoDifferentManagers)
                            {
                                addLeftCustomTrimmerBlock = j == 0;

                                if (LeftSideOfInBetweenIsDoor(leftInBetween.InBetween, jOpening))
                                {
                                    leftType = leftInBetween.Config.BottomTrimmer.PickDoorOrWindow(false);
                                }
                                else
                                {
                                    leftType = leftInBetween.Config.BottomTrimmer.PickDoorOrWindow(true);
                                }
                            }
                            else
                            {
                                if (LeftSideOfInBetweenIsDoor(leftInBetween.InBetween, jOpening))
                                {
                                    leftType = leftInBetween.Config.BottomTrimmer.Pick(true, j);
                                }
                                else
                                {
                                    leftType = leftInBetween.Config.BottomTrimmer.Pick(false, j);
                                }
                            }

                            // On the second pass of a door join that allows only one manager, a
                            // manager is still created, but with zero beams. This keeps one slot
                            // per side on both passes. NullifyBeamCount acts on a copy of the
                            // type object that the config returned.
                            if (!addLeftCustomTrimmerBlock)
                            {
                                leftType = leftType.CloneXML();
                                leftType.NullifyBeamCount();
                                addLeftCustomTrimmerBlock = true;
                            }


                        }
                        // Checked along the frame's downward direction. An invalid result still
                        // takes the slot, but its manager is handed to FrameDeleter instead of
                        // being filled.
                        var isValid = IsJoinedSillBottomValid(sharedSillSegment, _intersectManager, _frameVectors.BottomToTop.Negate());


                        if (addLeftCustomTrimmerBlock)
                        {
                            BottomTrimmerStudManagerWithCustomBlock trimmerParent;
                            // Reuse the stored manager in this slot and update it in place. The
                            // object that CreateBottomTrimmerManager returns is discarded here,
                            // because the stored manager was changed instead.
                            if (jOpening.BottomTrimmerManagers.Count > curIndex)
                            {
                                trimmerParent = jOpening.BottomTrimmerManagers[curIndex];
                                CreateBottomTrimmerManager(
                                    originalSillLine, true, leftType, trimmerParent);
                            }
                            else
                            {
                                // No stored manager exists for this slot, so the new one is
                                // appended and becomes the slot's manager on later runs.
                                trimmerParent = CreateBottomTrimmerManager(
                                    originalSillLine, true, leftType);
                                jOpening.BottomTrimmerManagers.Add(trimmerParent);
                            }
                            curIndex++;
                            // The second pass searches this Uid tag to measure the first-pass
                            // widths.
                            trimmerParent.AttachedToUid = sharedSillSegment.Uid;

                            if (isValid)
                            {
                                // Left trimmers are built with the frame's left-to-right
                                // direction; the right-side block below passes the negated
                                // direction.
                                var b = new BottomTrimmerJoinedOpeningUpdaterCustom(_wallFramingManager, _intersectManager,
                                    jOpening.OpeningUid, openingSill);
                                b.CreateUpdateBottomTrimmerBySide(trimmerParent,
                                    trimmerParent.GetLeftSegment(), _frameVectors.LeftToRight);
                            }
                            else
                            {
                                FrameDeleter.Delete(trimmerParent, _doc);
                            }
                        }


                        // Mirrors the left choice, using the last opening sharing the segment and
                        // its right trimmer setting.
                        CustomConnectionBase rightType = null;
                        if (rightInBetween.IsMostRightInBetweenInJoinedOpening)
                        {
                            addRightCustomTrimmerBlock = j == 0;
                            var op = jOpening.FindFrameOpening(sharedSillSegment.SharedSegment.SharedSegment.SharedBetween.Last());
                            rightType = op.OpeningSettings.CustomBottomTrimmerType.Right;
                        }
                        else
                        {
                            var twoDifferentManagers = AnySideOfInBetweenIsDoor(rightInBetween.InBetween, jOpening) && rightInBetween.Config.BottomTrimmer.DoNotPlaceTwoDifferentTrimmerManagersOnlySingleDoorOrWindow;
                            if (twoDifferentManagers)
                            {
                                addRightCustomTrimmerBlock = j == 0;
                                if (RightSideOfInBetweenIsDoor(rightInBetween.InBetween, jOpening))
                                {
                                    rightType = rightInBetween.Config.BottomTrimmer.PickDoorOrWindow(false);
                                }
                                else
                                {
                                    rightType = rightInBetween.Config.BottomTrimmer.PickDoorOrWindow(true);
                                }
                            }
                            else
                            {
                                if (RightSideOfInBetweenIsDoor(rightInBetween.InBetween, jOpening))
                                {
                                    rightType = rightInBetween.Config.BottomTrimmer.Pick(true, j);
                                }
                                else
                                {
                                    rightType = rightInBetween.Config.BottomTrimmer.Pick(false, j);
                                }
                            }
                            // Same zero-beam clone as on the left side, so the slot is still
                            // filled on the second pass.
                            if (!addRightCustomTrimmerBlock)
                            {
                                rightType = rightType.CloneXML();
                                rightType.NullifyBeamCount();
                                addRightCustomTrimmerBlock = true;
                            }

                        }

                        if (addRightCustomTrimmerBlock)
                        {
                            BottomTrimmerStudManagerWithCustomBlock trimmerParent;
                            if (jOpening.BottomTrimmerManagers.Count > curIndex)
                            {
                                trimmerParent = jOpening.BottomTrimmerManagers[curIndex];
                                CreateBottomTrimmerManager(
                                    originalSillLine, false, rightType, trimmerParent);
                            }
                            else
                            {
                                trimmerParent = CreateBottomTrimmerManager(
                                    originalSillLine, false, rightType);
                                jOpening.BottomTrimmerManagers.Add(trimmerParent);
                            }

                            curIndex++;
                            trimmerParent.AttachedToUid = sharedSillSegment.Uid;

                            if (isValid)
                            {
                                var b = new BottomTrimmerJoinedOpeningUpdaterCustom(_wallFramingManager, _intersectManager,
                                    jOpening.OpeningUid, openingSill);
                                b.CreateUpdateBottomTrimmerBySide(trimmerParent,
                                    trimmerParent.GetLeftSegment(), _frameVectors.LeftToRight.Negate());
                            }
                            else
                            {
                                FrameDeleter.Delete(trimmerParent, _doc);
                            }
                        }
                    }
                }
            }
            catch
            {

            }
            // Reached after normal completion and after any swallowed exception.
            return false;
        }


        /// <summary>
        /// Variant that ignores in-between configs. Each pass fills two slots for every segment.
        /// The outer pair takes its types from the first opening's left setting and the last
        /// opening's right setting, and the inner pair uses zero-beam clones of those types. Like
        /// the other method, it returns true only on user cancellation and false otherwise,
        /// including after a swallowed exception.
        /// </summary>
        public bool CreateUpdateBottomTrimmersSpecialCaseAsTopTrimmers(JoinedFrameOpening jOpening, OpeningSymbols openingSymbols)
        {
            try
            {
                InitBottomTrimmersRemoveIfHasMoreThanNeeded(jOpening);

                int curIndex = 0;
                foreach (var sharedSillSegment in jOpening.SillPool.SharedSegments)
                {
                    SharedSegmentAndSill openingSill = sharedSillSegment;

                    var originalSillLine = sharedSillSegment.SharedSegment.GetOriginalLine(_frameVectors);

                    // Computed once per segment, because it does not depend on the pass.
                    var isValid = IsJoinedSillBottomValid(sharedSillSegment, _intersectManager, _frameVectors.BottomToTop.Negate());

                    var op = jOpening.FindFrameOpening(sharedSillSegment.SharedSegment.SharedSegment.SharedBetween.First());
                    var op2 = jOpening.FindFrameOpening(sharedSillSegment.SharedSegment.SharedSegment.SharedBetween.Last());

                    CustomConnectionBase type = op.OpeningSettings.CustomBottomTrimmerType.Left;
                    CustomConnectionBase type2 = op2.OpeningSettings.CustomBottomTrimmerType.Right;


                    for (int j = 0; j < 2; j++)
                    {
                        if (Progress.IsShown)
                            if (Progress.WasTerminatedByUser)
                                return true;


                        if (j == 1)
                        {
                            // Sum gives zero when no attached manager has that side, so this step
                            // cannot throw. It also adds up every attached manager of that side,
                            // not just the first.
                            var rightStublength = jOpening.BottomTrimmerManagers.FindAll(x => x.AttachedToUid == sharedSillSegment.Uid)
                            .Where(x => x.LeftStuds.Side == FrameSide.Left).Sum(x => x.GetWidth(Frame, _doc));
                            var rightStublength2 = jOpening.BottomTrimmerManagers.FindAll(x => x.AttachedToUid == sharedSillSegment.Uid)
                            .Where(x => x.LeftStuds.Side == FrameSide.Right).Sum(x => x.GetWidth(Frame, _doc));
                            originalSillLine = originalSillLine.LengthenLine(-rightStublength, -rightStublength2);
                        }


                        // On pass 1 both types become clones with their beam count nulled. The
                        // opening settings objects stay unchanged, and the inner pair gets no
                        // beams.
                        if (j > 0)
                        {
                            type = type.CloneXML();
                            type.NullifyBeamCount();
                        }

                        if (j > 0)
                        {
                            type2 = type2.CloneXML();
                            type2.NullifyBeamCount();
                        }

                        // One updater serves both sides of this pass and is also used to probe the
                        // neighbouring curves.
                        var b = new BottomTrimmerJoinedOpeningUpdaterCustom(_wallFramingManager, _intersectManager,
                            jOpening.OpeningUid, openingSill);

                        // Through its ref parameters, this may swap the left or right type for a
                        // zero-beam clone before the managers are built; 0.066 is passed on as the
                        // probe offset.
                        if (DoNotPlaceShorterBottomTrimmersInTwoSegmentJoin)
                        {
                            DoNotCreateShorterBottomTrimmer(b, jOpening, sharedSillSegment, originalSillLine, 0.066, openingSill,
                                ref type, ref type2);
                        }

                        // Left then right: each pass takes two consecutive slots, so a segment
                        // uses four slots in all.
                        BottomTrimmerStudManagerWithCustomBlock trimmerParent;
                        if (jOpening.BottomTrimmerManagers.Count > curIndex)
                        {
                            trimmerParent = jOpening.BottomTrimmerManagers[curIndex];
                            CreateBottomTrimmerManager(
                                originalSillLine, true, type, trimmerParent);
                        }
                        else
                        {
                            trimmerParent = CreateBottomTrimmerManager(
                                originalSillLine, true, type);
                            jOpening.BottomTrimmerManagers.Add(trimmerParent);
                        }
                        curIndex++;
                        trimmerParent.AttachedToUid = sharedSillSegment.Uid;

                        if (isValid)
                        {
                            b.CreateUpdateBottomTrimmerBySide(trimmerParent,
                                trimmerParent.GetLeftSegment(), _frameVectors.LeftToRight);
                        }
                        else
                        {
                            FrameDeleter.Delete(trimmerParent, _doc);
                        }


                        // The right manager takes the next slot and is tagged and filled the same
                        // way, with the negated direction.
                        BottomTrimmerStudManagerWithCustomBlock trimmerParent2;
                        if (jOpening.BottomTrimmerManagers.Count > curIndex)
                        {
                            trimmerParent2 = jOpening.BottomTrimmerManagers[curIndex];
                            CreateBottomTrimmerManager(
                                originalSillLine, false, type2, trimmerParent2);
                        }
                        else
                        {
                            trimmerParent2 = CreateBottomTrimmerManager(
                                originalSillLine, false, type2);
                            jOpening.BottomTrimmerManagers.Add(trimmerParent2);
                        }

                        curIndex++;
                        trimmerParent2.AttachedToUid = sharedSillSegment.Uid;

                        if (isValid)
                        {
                            b.CreateUpdateBottomTrimmerBySide(trimmerParent2,
                                trimmerParent2.GetLeftSegment(), _frameVectors.LeftToRight.Negate());
                        }
                        else
                        {
                            FrameDeleter.Delete(trimmerParent2, _doc);
                        }



                    }
                }
            }
            catch
            {

            }
            return false;
        }


        /// <summary>
        /// Gives a side of the current sill segment a zero-beam type when the neighbouring
        /// segment's trimmer curve across that join reaches further along bottom-to-top at end
        /// point 1. Probe lines rise from the facing sill ends and are shifted by moveDelta away
        /// from the join, into their own segment, before GetBottomTrimmerInsertCurveBase turns them
        /// into curves. Any exception leaves both types as they were.
        /// </summary>
        private void DoNotCreateShorterBottomTrimmer(BottomTrimmerJoinedOpeningUpdaterCustom updater, JoinedFrameOpening jOpening, SharedSegmentAndSill sharedSillSegment, Line originalSillLine, double moveDelta, SharedSegmentAndSill openingSill, ref CustomConnectionBase left, ref CustomConnectionBase right)
        {
            try
            {
                // The segment's position in the pool decides which neighbours exist; -1 leaves
                // both types unchanged.
                var indexOfSillSegment = jOpening.SillPool.SharedSegments.FindIndex(x => x == sharedSillSegment);
                if (indexOfSillSegment != -1)
                {
                    // Only a segment with a predecessor has a left join to compare: its own left
                    // probe against the previous segment's right probe.
                    if (indexOfSillSegment > 0)
                    {
                        var currentSegment = updater.GetBottomTrimmerInsertCurveBase(GetTempBottomTrimerLine(originalSillLine, true)
                            .MoveLine(_frameVectors.LeftToRight * moveDelta), openingSill, jOpening.OpeningUid);
                        var previousSegment = updater.GetBottomTrimmerInsertCurveBase(GetTempBottomTrimerLine(
                            jOpening.SillPool.SharedSegments[indexOfSillSegment - 1].SharedSegment.GetOriginalLine(_frameVectors), false)
                            .MoveLine(_frameVectors.LeftToRight.Negate() * moveDelta), openingSill, jOpening.OpeningUid);
                        // A null curve on either side skips the check. Cloning before nulling
                        // leaves the caller's original type object unchanged.
                        if (currentSegment != null && previousSegment != null && new XYZ_ByDirectionComparer(_frameVectors.BottomToTop).IsGreater(previousSegment.GetEndPoint(1), currentSegment.GetEndPoint(1)))
                        {
                            left = left.CloneXML();
                            left.NullifyBeamCount();
                        }
                    }

                    // Only a segment with a successor has a right join; this mirrors the left
                    // check, using the next segment's left probe.
                    if (indexOfSillSegment < jOpening.SillPool.SharedSegments.Count - 1)
                    {
                        var currentSegment = updater.GetBottomTrimmerInsertCurveBase(GetTempBottomTrimerLine(originalSillLine, false)
                            .MoveLine(_frameVectors.LeftToRight.Negate() * moveDelta), openingSill, jOpening.OpeningUid);
                        var nextSegment = updater.GetBottomTrimmerInsertCurveBase(GetTempBottomTrimerLine(
                            jOpening.SillPool.SharedSegments[indexOfSillSegment + 1].SharedSegment.GetOriginalLine(_frameVectors), true)
                            .MoveLine(_frameVectors.LeftToRight * moveDelta), openingSill, jOpening.OpeningUid);

                        if (nextSegment != null && currentSegment != null && new XYZ_ByDirectionComparer(_frameVectors.BottomToTop).IsGreater(nextSegment.GetEndPoint(1), currentSegment.GetEndPoint(1)))
                        {
                            right = right.CloneXML();
                            right.NullifyBeamCount();
                        }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Prepares the stored manager list for positional reuse. A null list becomes an empty one,
        /// and a list longer than four slots per shared segment less two is cut back. Example: two
        /// shared segments allow 2*4-2 = 6 managers, so with 8 stored, the beams of the managers at
        /// indices 6 and 7 are deleted from the document and both managers are removed. Shorter
        /// lists are left as they are, and missing slots are appended later.
        /// </summary>
        private void InitBottomTrimmersRemoveIfHasMoreThanNeeded(JoinedFrameOpening jOpening)
        {
            if (jOpening.BottomTrimmerManagers == null)
            {
                jOpening.BottomTrimmerManagers = new List<BottomTrimmerStudManagerWithCustomBlock>();
                return;
            }


            var maxTrimmerCount =
                jOpening.SillPool.SharedSegments.Count * 4 - 2;

            if (jOpening.BottomTrimmerManagers.Count > maxTrimmerCount)
            {
                var toSkipCount = maxTrimmerCount;

                var toDelete =
                    jOpening.BottomTrimmerManagers.Count - toSkipCount;

                // Beams are removed from the document first, while the list still holds the
                // managers that reach them.
                for (int i = toSkipCount; i < jOpening.BottomTrimmerManagers.Count; i++)
                {
                    jOpening.BottomTrimmerManagers[i].GetAllBeams(_doc).DeleteElements(_doc);
                }

                jOpening.BottomTrimmerManagers.RemoveRange(toSkipCount, toDelete);
            }


        }


        /// <summary>
        /// Builds a new manager holding one vertical segment on a probe line at the chosen sill
        /// end. With left true, the manager's side is Left and its segment's side is Right; with
        /// left false, the two are swapped. When existing is given, it is updated to the same type,
        /// side and single segment. The new segment also takes over the existing segment's beams
        /// manager. The freshly built manager is still returned, and callers that pass existing
        /// ignore it.
        /// </summary>
        private BottomTrimmerStudManagerWithCustomBlock CreateBottomTrimmerManager(
            Line originalSillLine, bool left, CustomConnectionBase customTrimmerType,
            BottomTrimmerStudManagerWithCustomBlock existing = null)
        {
            var tempBottomTrimmerLine = GetTempBottomTrimerLine(originalSillLine, left);

            var frameSide = FrameSide.Left;
            var frameSide2 = FrameSide.Right;
            if (left == false)
            {
                frameSide = FrameSide.Right;
                frameSide2 = FrameSide.Left;
            }


            // Segment index 0, using the first family symbol of the custom definition for the core
            // layer width.
            var leftSegment1 = new VerticalFrameSegment(tempBottomTrimmerLine, 0, frameSide2, customTrimmerType.Definition.GetFirstSymbol(_doc, _coreLayerWidth));


            var leftStuds = new BottomTrimmerStudManagerWithCustomBlock(0, customTrimmerType);
            leftStuds.LeftStuds.Segments.Add(leftSegment1);
            leftStuds.LeftStuds.Side = frameSide;

            if (existing != null)
            {
                existing.CustomTrimmerType = customTrimmerType;
                // Read from the existing segment before Segments.Clear below removes it from the
                // list.
                leftSegment1.ProfileCurve.FramingBeamsMngr = existing.GetLeftSegment().ProfileCurve.FramingBeamsMngr;
                existing.LeftStuds.Side = frameSide;
                existing.LeftStuds.Segments.Clear();
                existing.LeftStuds.Segments.Add(leftSegment1);
            }

            return leftStuds;
        }

        /// <summary>
        /// Returns a vertical line from one sill end, endpoint 0 for left and endpoint 1 for right,
        /// running 2 times BottomToTop upward. Example: a sill from (0,0,0) to (10,0,0) with
        /// BottomToTop (0,0,1) gives (0,0,0)-(0,0,2) for left and (10,0,0)-(10,0,2) for right.
        /// </summary>
        private Line GetTempBottomTrimerLine(Line originalSillLine, bool left)
        {
            var leftPt = CurveUtils.GetEndPoint(originalSillLine, 0);
            if (left == false)
            {
                leftPt = CurveUtils.GetEndPoint(originalSillLine, 1);
            }

            var tempBottomTrimmerLine = LineUtils.NewLineBound(leftPt, leftPt + _frameVectors.BottomToTop * 2);
            return tempBottomTrimmerLine;
        }

    }
}
