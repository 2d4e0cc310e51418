using System;
using System.Collections.Generic;
using System.Linq;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
    /// <summary>
    /// Works out the sills and headers of a joined opening: neighbouring openings whose bottom (or
    /// top) lines lie at one level share one sill (or header) running over all of them, with the
    /// in-betweens standing under (or over) it.
    /// </summary>
    public class JoinedOpeningCalculationModel
    {
        private const double Tolerance = 1e-6;

        private readonly JoinedFrameOpening _jOpening;
        private readonly List<InBetweenVerticalOpeningJoin> _inBetweens;
        private readonly FrameVectors _frameVectors;

        public JoinedOpeningCalculationModel(JoinedFrameOpening jOpening, List<InBetweenVerticalOpeningJoin> inBetweens,
            FrameVectors frameVectors, double coreLayerWidth, JoinedOpeningUpdater updater)
        {
            _jOpening = jOpening;
            _inBetweens = inBetweens ?? new List<InBetweenVerticalOpeningJoin>();
            _frameVectors = frameVectors;
        }

        /// <summary>
        /// Some opening of the join has a valid bottom, so it can have a sill.
        /// </summary>
        public bool IsBottomValid()
        {
            return _jOpening.OpeningsInJoin.Any(x => x?.OpeningInfo != null && x.OpeningInfo.IsBottomValid);
        }

        /// <summary>
        /// Some opening of the join has a valid top, so it can have a header.
        /// </summary>
        public bool IsTopValid()
        {
            return _jOpening.OpeningsInJoin.Any(x => x?.OpeningInfo != null && x.OpeningInfo.IsTopValid);
        }

        /// <summary>
        /// The sills of the join from left to right: the bottom lines of the openings with a valid
        /// bottom, joined where neighbours meet at one level.
        /// </summary>
        public SharedSegmentDatabase CalculateSillPool(Document doc)
        {
            var lines = new List<SharedBetweenOpenings<Line>>();
            foreach (var opening in _jOpening.OpeningsInJoin.Where(x => x.OpeningInfo.IsBottomValid))
            {
                Line line = opening.OpeningInfo.GetBottomCurveWithBothOpeningOffsets(_frameVectors, opening);
                lines.Add(new SharedBetweenOpenings<Line>(line, new List<string> { opening.OpeningInfo.OpeningUID }));
            }
            return GetDatabase(lines, false);
        }

        /// <summary>
        /// The headers of the join from left to right: the top lines of the openings with a valid
        /// top, joined where neighbours meet at one level.
        /// </summary>
        public SharedSegmentDatabase CalculateHeaderPool(Document doc, StudType headerStudType)
        {
            var lines = new List<SharedBetweenOpenings<Line>>();
            foreach (var opening in _jOpening.OpeningsInJoin.Where(x => x.OpeningInfo.IsTopValid))
            {
                Line line = opening.OpeningInfo.GetTopCurveWithBothOpeningOffsets(_frameVectors, opening);
                lines.Add(new SharedBetweenOpenings<Line>(line, new List<string> { opening.OpeningInfo.OpeningUID }));
            }
            return GetDatabase(lines, true, headerStudType);
        }

        private SharedSegmentDatabase GetDatabase(List<SharedBetweenOpenings<Line>> lines, bool isHeader,
            StudType headerStudType = StudType.HeaderStud)
        {
            JoinNeigboursWithTolerance(lines, GetLargestGap(), _frameVectors.BottomToTop, isHeader, headerStudType,
                true, true);

            var database = new SharedSegmentDatabase();
            foreach (var shared in lines)
            {
                var segment = new ProfileSegment
                {
                    ProfileCurve = new ProfileCurve(shared.Item, null),
                    UID = Guid.NewGuid().ToString(),
                    Side = FrameSide.Left,
                    Length = shared.Item.Length
                };
                database.SharedSegments.Add(new SharedOpeningSegmentWithInBetweens
                {
                    SharedSegment = new DataClasses.Opening.SharedBetweenOpenings<ProfileSegment>(segment, shared.SharedBetween),
                    InBetweens = GetInBetweensUnder(shared.SharedBetween)
                });
            }
            return database;
        }

        /// <summary>
        /// The gaps between the openings inside the segment: the in-betweens whose left and right
        /// openings both belong to it.
        /// </summary>
        private List<InBetweenVerticalOpeningJoin> GetInBetweensUnder(List<string> openingUids)
        {
            return _inBetweens.Where(x => x.InBetween?.Left != null && x.InBetween.Right != null &&
                                          openingUids.Contains(x.InBetween.Left.Item) &&
                                          openingUids.Contains(x.InBetween.Right.Item)).ToList();
        }

        /// <summary>
        /// The widest gap between neighbouring openings: lines of neighbours at one level are
        /// joined across it.
        /// </summary>
        private double GetLargestGap()
        {
            var gaps = _inBetweens.Where(x => x.InBetween?.Left != null && x.InBetween.Right != null)
                .Select(x => x.InBetween.GapWidth).ToList();
            return gaps.Any() ? gaps.Max() : 0;
        }

        /// <summary>
        /// Joins neighbouring lines into one line over both when the gap between their ends along
        /// the frame is at most <paramref name="distance"/> and, with <paramref name="sameLevelOnly"/>,
        /// they lie at one level (measured along <paramref name="bottomToTop"/>; sloped lines at
        /// their highest point for headers, at their lowest for sills). A joined line lists the
        /// openings of both. With <paramref name="sortLeftToRight"/> the lines are first ordered
        /// along the frame. The list is changed in place.
        /// </summary>
        public void JoinNeigboursWithTolerance(List<SharedBetweenOpenings<Line>> lines, double distance, XYZ bottomToTop,
            bool isHeader, StudType headerStudType, bool sameLevelOnly, bool sortLeftToRight)
        {
            if (lines == null || lines.Count < 2)
            {
                return;
            }
            XYZ leftToRight = _frameVectors.LeftToRight;

            for (int i = 0; i < lines.Count; i++)
            {
                lines[i].Item = OrientLeftToRight(lines[i].Item, leftToRight);
            }
            if (sortLeftToRight)
            {
                XYZ origin = lines[0].Item.GetEndPoint(0);
                var sorted = lines.OrderBy(x => (x.Item.GetEndPoint(0) - origin).DotProduct(leftToRight)).ToList();
                lines.Clear();
                lines.AddRange(sorted);
            }

            for (int i = 0; i < lines.Count - 1;)
            {
                Line current = lines[i].Item;
                Line next = lines[i + 1].Item;
                double gap = (next.GetEndPoint(0) - current.GetEndPoint(1)).DotProduct(leftToRight);
                bool sameLevel = Math.Abs(GetLevel(current, bottomToTop, isHeader) - GetLevel(next, bottomToTop, isHeader)) < 1e-4;

                if (gap <= distance + Tolerance && (!sameLevelOnly || sameLevel))
                {
                    XYZ start = current.GetEndPoint(0);
                    XYZ end = next.GetEndPoint(1);
                    if (!sameLevel)
                    {
                        // The joined line keeps the level of the left line.
                        end = end - bottomToTop * (GetLevel(next, bottomToTop, isHeader) - GetLevel(current, bottomToTop, isHeader));
                    }
                    lines[i].Item = Line.CreateBound(start, end);
                    lines[i].SharedBetween.AddRange(lines[i + 1].SharedBetween.Where(x => !lines[i].SharedBetween.Contains(x)));
                    lines.RemoveAt(i + 1);
                }
                else
                {
                    i++;
                }
            }
        }

        private static double GetLevel(Line line, XYZ bottomToTop, bool highest)
        {
            double start = line.GetEndPoint(0).DotProduct(bottomToTop);
            double end = line.GetEndPoint(1).DotProduct(bottomToTop);
            return highest ? Math.Max(start, end) : Math.Min(start, end);
        }

        private static Line OrientLeftToRight(Line line, XYZ leftToRight)
        {
            if ((line.GetEndPoint(1) - line.GetEndPoint(0)).DotProduct(leftToRight) < 0)
            {
                return Line.CreateBound(line.GetEndPoint(1), line.GetEndPoint(0));
            }
            return line;
        }
    }
}
