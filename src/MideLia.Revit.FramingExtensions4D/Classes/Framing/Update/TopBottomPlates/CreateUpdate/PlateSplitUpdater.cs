/*
 * Adds temporary framing beams to plate segments so they can be split, and computes the insert
 * curve for a split piece. The constructor stores a beam count and a delegate that returns a
 * segment's insert curve. The public overloads take a bottom or a top profile model, do nothing
 * unless called from frame creation, and walk the left segment group and then the right one. For
 * each segment they add that many beams placed on its insert curve. GetSplitInsertCurve trims an
 * insert curve to the span of a split beam.
 */
using System;
using Autodesk.Revit.DB;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Split;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;

    public class PlateSplitUpdater
    {
        private readonly int _beamCount;
        private readonly Func<ProfileSegment, Curve> _getBottomInsertCurve;

        public PlateSplitUpdater(
            int beamCount, Func<ProfileSegment, Curve> bottomInsertCurve)
        {
            _beamCount = beamCount;
            _getBottomInsertCurve = bottomInsertCurve;
        }

        public void AddTempFramingBeamsForSplit(BottomProfileModel neededBottomProfileModel, bool calledFromCreateFrame)
        {
            if (calledFromCreateFrame)
            {
                // Any exception ends the walk silently, and segments already processed keep the
                // beams they were given.
                try
                {
                    var j = 0;
                    foreach (var bottomProfileSegment in neededBottomProfileModel.LeftSegmentGroup.Segments)
                    {
                        AddTempFramingBeamsForSplit(bottomProfileSegment, j);
                    }

                    foreach (var bottomProfileSegment in neededBottomProfileModel.RightSegmentGroup.Segments)
                    {
                        AddTempFramingBeamsForSplit(bottomProfileSegment, j);
                    }
                }
                catch
                {
                }
            }
        }

        public void AddTempFramingBeamsForSplit(TopProfileModel neededBottomProfileModel, bool calledFromCreateFrame)
        {
            if (calledFromCreateFrame)
            {
                try
                {
                    var j = 0;
                    foreach (var bottomProfileSegment in neededBottomProfileModel.LeftSegmentGroup.Segments)
                    {
                        AddTempFramingBeamsForSplit(bottomProfileSegment, j);
                    }

                    foreach (var bottomProfileSegment in neededBottomProfileModel.RightSegmentGroup.Segments)
                    {
                        AddTempFramingBeamsForSplit(bottomProfileSegment, j);
                    }
                }
                catch
                {
                }
            }
        }

        private void AddTempFramingBeamsForSplit(ProfileSegment bottomSegment, int i)
        {
            // The curve is computed once per segment. Each beam wraps it in its own
            // SerializableCurve, so a beam count of 3 gives three beams with the same location.
            var insertCurve = _getBottomInsertCurve(bottomSegment);

            for (var j = 0; j < _beamCount; j++)
            {
                var framingBeam = new FramingBeam();
                framingBeam.LocationCurve = new SerializableCurve(insertCurve);
                bottomSegment.ProfileCurve.FramingBeamsMngr.AddFramingBeam(framingBeam);
            }
        }

        /// <summary>
        /// Finds the part of the insert curve covered by a split beam, based on which ends of that
        /// beam carry split information.
        /// </summary>
        public static Curve GetSplitInsertCurve(Curve insertCurve,
            FramingBeam splitFramingBeam)
        {
            try
            {
                var splitLine = splitFramingBeam.LocationCurve.GetLine();


                // An end is flagged if it has ordinary split info or simple T-join split info.
                var start = splitFramingBeam.HasStartSplitInfo() ||
                            splitFramingBeam.HasTJoinSimpleStartSplitInfo();
                var end = splitFramingBeam.HasEndSplitInfo() ||
                          splitFramingBeam.HasTJoinSimpleEndSplitInfo();

                // The unbound curve lets a point beyond the insert curve's ends still project onto
                // its line.
                var beamCurse = CurveUtils.MakeUnbound(insertCurve);
                if (start && end || !start && !end)
                {
                    // When both ends are flagged, or neither, both ends of the split beam are
                    // projected onto the insert line, giving the beam's own span.
                    splitLine = LineUtils.NewLineBound(
                        ProjectionUtils.GetPointProjected(beamCurse, splitLine.GetEndPoint(0)),
                        ProjectionUtils.GetPointProjected(beamCurse, splitLine.GetEndPoint(1)));
                    return splitLine;
                }
                else if (start)
                {
                    // When only the start is flagged, the result runs from the projected split
                    // start to the insert curve's end.
                    return LineUtils.NewLineBound(
                        ProjectionUtils.GetPointProjected(beamCurse, splitLine.GetEndPoint(0)),
                        insertCurve.GetEndPoint(1));
                }
                else
                {
                    // When only the end is flagged, the result runs from the insert curve's start
                    // to the projected split end.
                    return LineUtils.NewLineBound(insertCurve.GetEndPoint(0),
                        ProjectionUtils.GetPointProjected(beamCurse, splitLine.GetEndPoint(1)));
                }
            }
            catch
            {
            }

            // Any exception in the steps above returns the insert curve unchanged.
            return insertCurve;
        }
    }
