/*
 * Rebuilds the trimmer studs, sills and headers of a joined opening, where several frame openings
 * share the gaps between them. CalculateIntermediateData first caches the list of in-betweens and
 * builds the calculation model from it, and the other methods then read those two fields.
 * CreateUpdateTrimmer walks the in-betweens: the first and last entries get the opening's outer
 * left and right main trimmers, and each inner entry gets a left, a right, a middle and a rotated
 * centre trimmer. Sills and headers come from the opening's SillPool and HeaderPool, which
 * CreateUpdateOpeningSill replaces. The update methods return true when the user cancels through
 * the progress bar, and false when they finish or an exception is swallowed.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.ElementUtils;
using Ac.ProgressBar;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Roughs;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.VerticalFramesSets;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Symbols;
using MideLia.Revit.FramingExtensions4D.Frame;
using MideLia.Revit.FramingExtensions4D.Frame.FrameElements.Opening;
using MideLia.Revit.FramingExtensions4D.VerticalFrame;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
    /// <summary>
    /// Класс обновления соединённых проёмов
    /// </summary>
    public partial class JoinedOpeningUpdater : InBetweenBase
    {
        /// <summary>
        /// Создание и обновление Trimmer
        /// </summary>
        /// <param name="jOpening"></param>
        /// <returns></returns>
        private bool CreateUpdateTrimmer(JoinedFrameOpening jOpening)
        {
            // Any exception ends the loop and falls through to return false, so the trimmers
            // handled before the failure keep their new state and the rest keep their old state.
            try
            {
                //Всегда нужно обновить, т.к. в новом плагине добавили непредусмотренный функционал
                if (jOpening.OtherTrimmerManagers == null)
                {
                    // A missing list is created empty, and the loop below then adds one entry for
                    // each inner in-between.
                    jOpening.OtherTrimmerManagers = new List<InBetweenTrimmers>();
                }
                else if (jOpening.OtherTrimmerManagers.Count > _inBetweens.Count - 2)
                {
                    // Only the in-betweens between the first and the last carry an entry in this
                    // list, so Count - 2 entries are expected. For example, with 5 in-betweens and
                    // 5 stored entries, trimmerBefore is 3 and trimmerAfter is 2, so the beams of
                    // entries 3 and 4 are deleted from the document and both entries are removed.
                    int trimmerBefore = _inBetweens.Count - 2;
                    int trimmerAfter = (jOpening.OtherTrimmerManagers.Count - trimmerBefore);

                    for (int i = trimmerBefore; i < jOpening.OtherTrimmerManagers.Count; i++)
                    {
                        // Beams are deleted before the entries are removed from the list, because
                        // once an entry is removed nothing here can reach its beams.
                        DocumentUtils.DeleteElements(jOpening.OtherTrimmerManagers[i].GetAllBeams(_doc), _doc);
                    }

                    jOpening.OtherTrimmerManagers.RemoveRange(trimmerBefore, trimmerAfter);
                }

                // Index 0 and the last index build the outer main trimmers; every other index
                // builds the four trimmers of an inner in-between.
                for (int i = 0; i < _inBetweens.Count; i++)
                {
                    if (i != 0 && i != _inBetweens.Count - 1)
                    {
                        bool needAddToPool = true;
                        InBetweenTrimmers inBetween = new InBetweenTrimmers();

                        // Inner in-between i maps to list entry i - 1. For example, i = 1 reuses
                        // entry 0 once the list holds at least one entry; otherwise a new
                        // InBetweenTrimmers is kept and added to the list further down.
                        if (jOpening.OtherTrimmerManagers.Count >= i)
                        {
                            inBetween = jOpening.OtherTrimmerManagers[i - 1];
                            needAddToPool = false;
                        }

                        inBetween.Uid = _inBetweens[i].Uid;
                        var currentInJoin = _inBetweens[i];
                        // Each pool returns the sill or header segments that belong to this
                        // in-between, and the First and Last of these set where each trimmer
                        // starts and ends.
                        var sillsInInterval = jOpening.SillPool.FindSegmentByInBetween(currentInJoin);
                        var headersInInterval = jOpening.HeaderPool.FindSegmentByInBetween(currentInJoin);
                        #region Left Trimmer

                        var left = currentInJoin.InBetween.Left.Line.GetLine();

                        var trimmerL = inBetween.Left;

                        if (trimmerL == null)
                        {
                            // A new left trimmer gets one segment on the in-between's left line,
                            // with FrameSide.Right and no symbol; the symbol is presumably applied
                            // later through the trimmer configuration.
                            var trimmerSegment = new VerticalFrameSegment(left, 0, FrameSide.Right, null);
                            trimmerL = new SingleTrimmerStudManager(0);
                            trimmerL.LeftStuds.Segments.Add(trimmerSegment);
                        }
                        else
                        {
                            // An existing trimmer only has its curve moved, so the same manager
                            // and its segment are updated in place.
                            trimmerL.GetLeftSegment().ProfileCurve.SetCurve(left);
                        }

                        inBetween.Left = trimmerL;

                        trimmerL.InBetweenUid = currentInJoin.Uid;

                        trimmerL.AttachedToOpeningUid = currentInJoin.InBetween.Left.Item;

                        var leftTrimConfig = currentInJoin.Config.Trimmer.LeftCustom;

                        // firstLine and lastLine both start as the first sill segment and lastSill
                        // as the last one; the InsertFromRight and door branches below change
                        // which of them the right and middle trimmers use.
                        var firstLine = sillsInInterval.First();
                        var lastLine = sillsInInterval.First();
                        var lastSill = sillsInInterval.Last();

                        var header = headersInInterval.First();

                        var rightBasePoint = currentInJoin.InBetween.Right.Line.GetLine();
                        // When the opening is inserted from the right, the left trimmer takes the
                        // right custom configuration and, further down, the right trimmer takes
                        // the left one.
                        if (currentInJoin.InsertFromRight)
                        {
                            leftTrimConfig = currentInJoin.Config.Trimmer.RightCustom;

                            if (leftTrimConfig.ContainsTrimmerPosition(TrimmerType.BottomFrameToSill))
                            {
                                // The replacement line runs from the right line's start point
                                // projected onto the left line up to the left line's end. The left
                                // trimmer therefore starts at the same height as the right side
                                // instead of at the bottom of its own line.
                                var fromRightLeftTrimmer =
                                    LineUtils.NewLineBound(
                                        ProjectionUtils.GetPointProjected(left,
                                            CurveUtils.GetEndPoint(rightBasePoint, 0)), CurveUtils.GetEndPoint(left, 1));

                                var trimmerSegmentFromLeft = new VerticalFrameSegment(fromRightLeftTrimmer, 0,
                                    FrameSide.Left, null);
                                // The new segment takes the beam manager of the segment it
                                // replaces, and this must happen before the old segment is removed
                                // by the Clear below.
                                trimmerSegmentFromLeft.ProfileCurve.FramingBeamsMngr =
                                    trimmerL.GetLeftSegment().ProfileCurve.FramingBeamsMngr;
                                trimmerL.LeftStuds.Segments.Clear();
                                trimmerL.LeftStuds.Segments.Add(trimmerSegmentFromLeft);
                            }

                            // With InsertFromRight, both the middle trimmers (lastLine) and the
                            // right trimmer (lastSill) end at the last sill segment.
                            lastLine = sillsInInterval.Last();
                            lastSill = sillsInInterval.Last();
                        }


                        var isPreassembled = currentInJoin.Config.Trimmer.IsPreassembled;

                        // A cancel returns true at once, leaving later trimmers of this and the
                        // following in-betweens as they were.
                        if (Progress.IsShown && Progress.WasTerminatedByUser) return true;

                        // The configuration is applied first, then the stud layer is placed
                        // between the first header and the first sill facing left to right, and
                        // then the start and end data are set from the same header and sill.
                        TrimmerVM.UpdateTrimmerManager(trimmerL, leftTrimConfig, _doc, _frame, isPreassembled);
                        UpdateSingleTrimmerLayer(trimmerL.GetLeftSegment(), trimmerL, header, firstLine,
                            _frameVectors.LeftToRight, jOpening.OpeningUid, 0, false, false);
                        TrimmerStartEndDataSetter.SetForTrimmerManager(trimmerL, header, firstLine, _doc,
                            _frameVectors.Normal);

                        #endregion

                        #region Right Trimmer

                        var trimmerR = inBetween.Right;

                        if (trimmerR == null)
                        {
                            // The right trimmer is built on the in-between's right line with
                            // FrameSide.Left, the mirror of the left trimmer.
                            var rightTrimmerSegment = new VerticalFrameSegment(rightBasePoint, 0, FrameSide.Left,
                                null);
                            trimmerR = new SingleTrimmerStudManager(0);
                            trimmerR.LeftStuds.Segments.Add(rightTrimmerSegment);
                        }
                        else
                        {
                            trimmerR.GetLeftSegment().ProfileCurve.SetCurve(rightBasePoint);
                        }

                        inBetween.Right = trimmerR;

                        trimmerR.AttachedToOpeningUid = currentInJoin.InBetween.Right.Item;

                        var rightTrimConfig = currentInJoin.Config.Trimmer.RightCustom;
                        if (currentInJoin.InsertFromRight)
                        {
                            rightTrimConfig = currentInJoin.Config.Trimmer.LeftCustom;
                        }
                        else
                        {
                            // When the right side of this in-between is a door and the
                            // configuration has a BottomFrameToSill position, the right trimmer is
                            // cut so that it starts at the left line's start point projected onto
                            // the right line.
                            if (RightSideOfInBetweenIsDoor(currentInJoin.InBetween, jOpening) &&
                                rightTrimConfig.ContainsTrimmerPosition(TrimmerType.BottomFrameToSill))
                            {
                                var fromLeftRightTrimmer =
                                    LineUtils.NewLineBound(ProjectionUtils.GetPointProjected(rightBasePoint,
                                            CurveUtils.GetEndPoint(left, 0)),
                                        CurveUtils.GetEndPoint(rightBasePoint, 1));

                                var trimmerSegmentFromRight = new VerticalFrameSegment(fromLeftRightTrimmer, 0,
                                    FrameSide.Right, null);
                                trimmerSegmentFromRight.ProfileCurve.FramingBeamsMngr =
                                    trimmerR.GetLeftSegment().ProfileCurve.FramingBeamsMngr;
                                trimmerR.LeftStuds.Segments.Clear();
                                trimmerR.LeftStuds.Segments.Add(trimmerSegmentFromRight);
                                // After this cut, the right trimmer takes the first sill segment
                                // rather than the last one as its lower bound.
                                lastSill = firstLine;
                            }
                        }

                        TrimmerVM.UpdateTrimmerManager(trimmerR, rightTrimConfig, _doc, _frame, isPreassembled);

                        if (Progress.IsShown && Progress.WasTerminatedByUser) return true;

                        // The right trimmer and both middle trimmers are bounded by the last
                        // header segment, while the left trimmer used the first one.
                        var lastHeader = headersInInterval.Last();
                        // The right trimmer's layer direction is LeftToRight negated, so it is
                        // laid out in the opposite direction from the left trimmer.
                        UpdateSingleTrimmerLayer(trimmerR.GetLeftSegment(), trimmerR, lastHeader, lastSill,
                            _frameVectors.LeftToRight.Negate(), jOpening.OpeningUid, 0, false, false);
                        TrimmerStartEndDataSetter.SetForTrimmerManager(trimmerR, lastHeader, lastSill, _doc,
                            _frameVectors.Normal);

                        #endregion

                        #region Middle Trimmer

                        var trimmerM = inBetween.Middle;

                        // Both the middle trimmer and the rotated centre trimmer lie on the
                        // in-between's common line.
                        var middle = currentInJoin.InBetween.Common.Line.GetLine();

                        if (trimmerM == null)
                        {
                            var trimmerSegment = new VerticalFrameSegment(middle, 0, FrameSide.Left, null);
                            trimmerM = new SingleTrimmerStudManager(0);
                            trimmerM.LeftStuds.Segments.Add(trimmerSegment);
                        }
                        else
                        {
                            trimmerM.GetLeftSegment().ProfileCurve.SetCurve(middle);
                        }

                        inBetween.Middle = trimmerM;

                        var middleTrimmerConfig = currentInJoin.Config.Trimmer.CenterCustom;
                        TrimmerVM.UpdateTrimmerManager(trimmerM, middleTrimmerConfig, _doc, _frame, isPreassembled);


                        // deltaFromWall works out to the left trimmer width plus the
                        // side-to-middle distance minus half the gap; the middle trimmer's half
                        // widths cancel. For example, left width 1.5, distance 0.5, middle width 3
                        // and gap 4 give wl = 3.5, wll = 1.5, wrr = -1.5, so deltaFromWall = 0.
                        var wb = currentInJoin.InBetween.GapWidth / 2;
                        var wl = trimmerL.GetWidthLeft() + currentInJoin.Config.Trimmer.
                                     GetDistanceFromSideOuterToOuterMiddle(
                                         _frameVectors, currentInJoin, _doc, _coreLayerWidth)
                                 + trimmerM.GetWidthLeft() / 2f;
                        var wll = wl - wb;

                        var wrr = -(trimmerM.GetWidthLeft() / 2f);
                        var deltaFromWall = wll + wrr;

                        if (Progress.IsShown && Progress.WasTerminatedByUser) return true;

                        // The middle trimmer is bounded by the last header and by lastLine, which
                        // is the first sill unless the opening is inserted from the right.
                        UpdateSingleTrimmerLayer(trimmerM.GetLeftSegment(), trimmerM, lastHeader, lastLine,
                            _frameVectors.LeftToRight, jOpening.OpeningUid, deltaFromWall, false, false);
                        TrimmerStartEndDataSetter.SetForTrimmerManager(trimmerM, lastHeader, lastLine, _doc,
                            _frameVectors.Normal);

                        // The rotated centre trimmer is created or reshaped on the same common
                        // line as the middle trimmer.
                        var rotatedTrimmerM = inBetween.RotatedCenter;

                        if (rotatedTrimmerM == null)
                        {
                            var trimmerSegmentRotated = new VerticalFrameSegment(middle, 0, FrameSide.Left,
                                null);
                            rotatedTrimmerM = new SingleTrimmerStudManager(0);
                            rotatedTrimmerM.LeftStuds.Segments.Add(trimmerSegmentRotated);
                        }
                        else
                        {
                            rotatedTrimmerM.GetLeftSegment().ProfileCurve.SetCurve(middle);
                        }

                        inBetween.RotatedCenter = rotatedTrimmerM;

                        // Only a newly built entry is added, after all four of its trimmer
                        // managers are assigned; a reused entry is already in the list at index i
                        // - 1.
                        if (needAddToPool)
                        {
                            jOpening.OtherTrimmerManagers.Add(inBetween);
                        }

                        var middleTrimmerConfigRotated = currentInJoin.Config.Trimmer.CenterCustomRotated;
                        TrimmerVM.UpdateTrimmerManager(rotatedTrimmerM, middleTrimmerConfigRotated, _doc, _frame, isPreassembled);

                        // Shifting by minus half of the first item's left dimension centres the
                        // rotated stud on the common line. For example, an item of 3 gives an
                        // offset of -1.5.
                        var deltaFromMiddle = -(rotatedTrimmerM.GetFirstItemDimension(FrameSide.Left) / 2);

                        if (Progress.IsShown && Progress.WasTerminatedByUser) return true;

                        UpdateSingleTrimmerLayer(rotatedTrimmerM.GetLeftSegment(), rotatedTrimmerM, lastHeader,
                            lastLine, _frameVectors.LeftToRight, jOpening.OpeningUid, deltaFromMiddle, false,
                            false);
                        TrimmerStartEndDataSetter.SetForTrimmerManager(rotatedTrimmerM, lastHeader, lastLine, _doc,
                            _frameVectors.Normal);

                        #endregion
                    }
                    else if (i == 0)
                    {
                        #region Left LeftTrimmer

                        var currentInJoin = _inBetweens[i];
                        // The outer left trimmer takes its settings from the joined opening for
                        // the left side, not from the in-between's join configuration.
                        var leftTrimConfig = jOpening.GetTrimmerSettings(FrameSide.Left, this._frame, _frameHost);

                        // The outer left trimmer is placed on the Right line of the first
                        // in-between.
                        var left =
                            currentInJoin.InBetween.Right.Line.GetLine();
                        if (jOpening.LeftTrimmerManager == null)
                        {
                            // A new outer trimmer takes the first symbol of its custom type for
                            // the core layer width, and its manager is created with
                            // MainTrimmerStudManager.CountOfTrimmerManagers.
                            var trimmerSegment = new VerticalFrameSegment(left, 0, FrameSide.Left,
                                leftTrimConfig.CustomTypeLeft.Definition.GetFirstSymbol(_doc, _coreLayerWidth));
                            jOpening.LeftTrimmerManager = new MainTrimmerStudManager(
                                MainTrimmerStudManager.CountOfTrimmerManagers);
                            jOpening.LeftTrimmerManager.LeftStuds.Segments.Add(trimmerSegment);
                        }
                        else
                        {
                            jOpening.LeftTrimmerManager.GetLeftSegment().ProfileCurve.SetCurve(left);
                        }

                        // The settings are stored on the manager on every pass, so a reused
                        // trimmer also carries the current configuration.
                        jOpening.LeftTrimmerManager.CustomTrimmerType = leftTrimConfig;

                        jOpening.LeftTrimmerManager.AttachedToOpeningUid =
                            currentInJoin.InBetween.Right.Item;

                        TrimmerVM.UpdateTrimmerManager(jOpening.LeftTrimmerManager, leftTrimConfig,
                            _doc, _frame, false, false);

                        var sillsInInterval = jOpening.SillPool.FindSegmentByInBetween(currentInJoin);
                        var headersInInterval = jOpening.HeaderPool.FindSegmentByInBetween(currentInJoin);

                        var header = headersInInterval.First();
                        var firstLine = sillsInInterval.First();

                        if (Progress.IsShown && Progress.WasTerminatedByUser) return true;

                        // The outer left trimmer lies between the first header and the first sill,
                        // and its layer direction is LeftToRight negated.
                        UpdateSingleTrimmerLayer(jOpening.LeftTrimmerManager.GetLeftSegment(),
                            jOpening.LeftTrimmerManager, header, firstLine, _frameVectors.LeftToRight.Negate(),
                            jOpening.OpeningUid, 0, false, false);

                        TrimmerStartEndDataSetter.SetForTrimmerManager(jOpening.LeftTrimmerManager, header,
                            firstLine, _doc, _frameVectors.Normal);

                        // After the update, the beams of any child trimmer managers are deleted
                        // from the host document; the Children list itself is left unchanged here.
                        if (jOpening.LeftTrimmerManager.Children != null)
                        {
                            foreach (var trimmerManager in jOpening.LeftTrimmerManager.Children)
                            {
                                DocumentUtils.DeleteElements(
                                    trimmerManager.GetAllBeams(_frameHost.Document), _frameHost.Document);
                            }
                        }

                        #endregion
                    }
                    else if (i == _inBetweens.Count - 1)
                    {
                        var currentInJoin = _inBetweens[i];
                        // The outer right trimmer mirrors the outer left one: right-side settings,
                        // placed on the Left line of the last in-between.
                        var rightTrimConfig = jOpening.GetTrimmerSettings(FrameSide.Right, this._frame, _frameHost);

                        var right =
                            currentInJoin.InBetween.Left.Line.GetLine();
                        if (jOpening.RightTrimmerManager == null)
                        {
                            var trimmerSegment = new VerticalFrameSegment(right, 0, FrameSide.Right,
                                rightTrimConfig.CustomTypeRight.Definition.GetFirstSymbol(_doc,_coreLayerWidth));
                            jOpening.RightTrimmerManager = new MainTrimmerStudManager(
                                MainTrimmerStudManager.CountOfTrimmerManagers);
                            jOpening.RightTrimmerManager.LeftStuds.Segments.Add(trimmerSegment);
                        }
                        else
                        {
                            jOpening.RightTrimmerManager.GetLeftSegment().ProfileCurve.SetCurve(right);
                        }

                        jOpening.RightTrimmerManager.CustomTrimmerType = rightTrimConfig;
                        jOpening.RightTrimmerManager.AttachedToOpeningUid = currentInJoin.InBetween.Left.Item;

                        TrimmerVM.UpdateTrimmerManager(jOpening.RightTrimmerManager, rightTrimConfig,
                            _doc, _frame, false, true);

                        var sillsInInterval = jOpening.SillPool.FindSegmentByInBetween(currentInJoin);
                        var headersInInterval = jOpening.HeaderPool.FindSegmentByInBetween(currentInJoin);

                        // The outer right trimmer is bounded by the last header and the last sill
                        // segment, and its layer direction is LeftToRight.
                        var header = headersInInterval.Last();
                        var lastSill = sillsInInterval.Last();

                        if (Progress.IsShown && Progress.WasTerminatedByUser) return true;

                        UpdateSingleTrimmerLayer(jOpening.RightTrimmerManager.GetLeftSegment(),
                            jOpening.RightTrimmerManager, header, lastSill, _frameVectors.LeftToRight,
                            jOpening.OpeningUid, 0, false, false);

                        TrimmerStartEndDataSetter.SetForTrimmerManager(jOpening.RightTrimmerManager, header,
                            lastSill, _doc, _frameVectors.Normal);

                        if (jOpening.RightTrimmerManager.Children != null)
                        {
                            foreach (var trimmerManager in jOpening.RightTrimmerManager.Children)
                            {
                                DocumentUtils.DeleteElements(
                                    trimmerManager.GetAllBeams(_frameHost.Document), _frameHost.Document);
                            }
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
        /// Вычислить промежуточные данные для обновления
        /// </summary>
        /// <param name="jOpening"></param>
        /// <param name="updateInBetweens"></param>
        public void CalculateIntermediateData(JoinedFrameOpening jOpening, bool updateInBetweens = true)
        {
            // A missing or empty in-between list is always rebuilt, whatever updateInBetweens
            // says, and here GetInBetweens gets false as its second argument.
            if (jOpening.InBetweens == null || (jOpening.InBetweens != null && jOpening.InBetweens.InBetweens.Count == 0))
            {
                jOpening.InBetweens = new JoinedOpeningInBetweens();
                jOpening.InBetweens.InBetweens = GetInBetweens(jOpening, false);
            }
            else if (updateInBetweens)
            {
                // An existing list is recomputed only when updateInBetweens is true, and then the
                // second argument is the wall-link update flag of the updater's own _jOpening
                // field.
                var inBetweens = GetInBetweens(jOpening, _jOpening.UpdateOpeningByWallLink);

                jOpening.InBetweens.InBetweens = inBetweens;
            }

            // CreateUpdateTrimmer iterates _inBetweens and CreateUpdateHeaderSill queries
            // _calculationModel, so this method has to run before either of them.
            _inBetweens = jOpening.InBetweens.InBetweens;
            // The calculation model is rebuilt on every call from the current in-betweens, frame
            // vectors and core layer width.
            _calculationModel = new JoinedOpeningCalculationModel(jOpening, _inBetweens, _frameVectors, _coreLayerWidth, this);
        }

        /// <summary>
        /// Создание и обновление Header/Sill
        /// </summary>
        /// <param name="jOpening"></param>
        /// <param name="openingSymbols"></param>
        /// <returns></returns>
        public bool CreateUpdateHeaderSill(JoinedFrameOpening jOpening, OpeningSymbols openingSymbols)
        {
            try
            {
                // The sill is built only when the calculation model reports a valid bottom.
                if (_calculationModel.IsBottomValid())
                {
                    #region Sill

                    CreateUpdateOpeningSill(jOpening, openingSymbols);

                    #endregion
                }

                // A cancel after the sill step returns true before the header is built and before
                // the document is regenerated.
                if (Progress.IsShown && Progress.WasTerminatedByUser) return true;

                // The header and the top support header are built only when the model reports a
                // valid top, and they are built in that order, each with its own stud type.
                if (_calculationModel.IsTopValid())
                {
                    #region Header

                    CreateUpdateOpeningHeader(jOpening, openingSymbols, Mark.StudType.HeaderStud);

                    #endregion

                    #region TopSupportHeader

                    CreateUpdateOpeningTopSupportHeader(jOpening, openingSymbols, Mark.StudType.TopSupportHeaderStud);
                    #endregion
                }

                if (Progress.IsShown && Progress.WasTerminatedByUser) return true;

                // The document is regenerated once, after both the sill and the header steps.
                DocumentRefreshUtils.RegenerateDocument(_doc);
            }
            catch
            {
            }

            // Reached both after a completed update and after a swallowed exception, so false
            // alone does not show that the update succeeded.
            return false;
        }
        /// <summary>
        /// Получить модель соединённого проёма по общему веритикалу
        /// </summary>
        /// <param name="fromRight"></param>
        /// <param name="fromLeft"></param>
        /// <returns></returns>
        public JoinedOpeningConfig GetJoinConfig(SharedBetweenOpenings<Line> fromRight, SharedBetweenOpenings<Line> fromLeft)
        {
            // Stays null when a lookup or the configuration build throws, so callers get null
            // rather than an exception.
            JoinedOpeningConfig openingConfig = null;

            try
            {
                // The left opening of the join is the last uid shared by fromLeft, and the right
                // opening is the first uid shared by fromRight.
                var leftInJoinUid = fromLeft.SharedBetween.Last();
                var rightInJoinUid = fromRight.SharedBetween.First();

                openingConfig = GetJoinConfig(leftInJoinUid, rightInJoinUid);
            }
            catch
            {
            }

            return openingConfig;
        }

        /// <summary>
        /// Получить модель соединённого проёма  по идентификаторам проёмов
        /// </summary>
        /// <param name="leftInJoinUid"></param>
        /// <param name="rightInJoinUid"></param>
        /// <returns></returns>
        private JoinedOpeningConfig GetJoinConfig(string leftInJoinUid, string rightInJoinUid)
        {
            JoinedOpeningConfig openingConfig = null;

            try
            {
                // Both uids are looked up in the updater's _jOpening field, and the pair is then
                // passed to GetConfig with false as the last argument.
                var openingLeft = _jOpening.FindFrameOpening(leftInJoinUid);
                var openingRight = _jOpening.FindFrameOpening(rightInJoinUid);

                openingConfig = GetConfig(openingLeft, openingRight, _jOpening, false);
            }
            catch
            {
            }

            return openingConfig;
        }

        /// <summary>
        /// Обновление и создание Sill
        /// </summary>
        /// <param name="jOpening"></param>
        /// <param name="openingSymbols"></param>
        private void CreateUpdateOpeningSill(JoinedFrameOpening jOpening, OpeningSymbols openingSymbols)
        {
            try
            {
                // The shared sill segments are computed first, and each one is then created or
                // updated in the document.
                var sills = GetNewOrUpdatedSharedSills(jOpening);

                foreach (var sharedSill in sills.SharedSegments)
                {
                    CreateUpdateOpeningSill(sharedSill, jOpening.OpeningUid);

                    // A cancel returns before the assignment below, so SillPool keeps its previous
                    // segments even though some sills may already have been updated.
                    if (Progress.IsShown && Progress.WasTerminatedByUser) return;
                }

                // The pool is replaced only after every shared sill has been processed, and
                // CreateUpdateTrimmer then reads the new pool to find each in-between's sill
                // segments.
                jOpening.SillPool = sills;
            }
            catch
            {
            }
        }
    }
}
