using System;
using System.Collections.Generic;
using MideLia.Revit.FramingExtensions4D.Classes.Bounding;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.WorkshopDrawings.Model;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging
{
    /// <summary>
    /// Lays out the rows of an array along the plates it is laid from: over each segment of the
    /// bottom (or top) profile the rows run parallel to that segment, stepping away from it into
    /// the frame, and only the pieces over the segment's span are kept. Which segments get rows
    /// parallel to them follows the diagonal placement type; the others get plain rows.
    /// </summary>
    public class DiagonalTwoArrayNoggingsManager : TwoArrayNoggingsManager
    {
        private const double Tolerance = 1e-6;

        public DiagonalTwoArrayNoggingsManager(NoggingsManager nm, FramingHost frameHost, FramePolygon framePolygon,
            TotalFrame frame, ConfigurationType ct)
            : base(nm, frameHost, framePolygon, frame, ct)
        {
        }

        protected override void AddArrayNoggings(ArrayNoggings array, List<HorizontalFrameSegment> noggings)
        {
            bool fromTop = IsFromTop(array.ArrayDirection);
            var profile = fromTop ? _frameCurveModel?.Outter?.TopProfile : _frameCurveModel?.Outter?.BottomProfile;
            if (profile == null || profile.Count == 0)
            {
                base.AddArrayNoggings(array, noggings);
                return;
            }

            XYZ leftToRight = _datumPlane.LeftToRight;
            XYZ bottomToTop = _datumPlane.BottomToTop;
            double plateWidth = GetPlateWidth(fromTop);
            double height = GetFrameHeight(bottomToTop);

            foreach (ProfileSegment segment in profile)
            {
                Line line = segment?.ProfileCurve?.GetLine();
                if (line == null || line.Length < Tolerance)
                {
                    continue;
                }

                XYZ start = line.GetEndPoint(0);
                XYZ end = line.GetEndPoint(1);
                if ((end - start).DotProduct(leftToRight) < 0)
                {
                    XYZ swap = start;
                    start = end;
                    end = swap;
                }
                XYZ along = (end - start).Normalize();

                // The rows step into the frame: up from the bottom plates, down from the top ones.
                XYZ inward = _datumPlane.Normal.CrossProduct(along).Normalize();
                if (inward.DotProduct(bottomToTop) < 0 != fromTop)
                {
                    inward = inward.Negate();
                }

                bool parallel = IsPlacedAlongSegment(along, leftToRight);
                XYZ noggingDirection = parallel ? along : leftToRight;
                XYZ arrayDirection = parallel ? inward : (fromTop ? bottomToTop.Negate() : bottomToTop);

                // Measured from the middle of the segment; plain rows over a sloped segment start
                // from the segment's lowest (or highest) end.
                XYZ measuringStart = parallel ? (start + end) / 2 : GetExtremeEnd(start, end, bottomToTop, fromTop);
                double length = parallel ? height / Math.Abs(inward.DotProduct(bottomToTop)) : height;

                var limits = new ArrayNoggingsLimits
                {
                    ArrayDirection = arrayDirection,
                    MaxPoint = measuringStart + arrayDirection * length,
                    NoggingLeftToRightDirection = noggingDirection,
                    LimitIsFromStartToEnd = true
                };

                var validRange = new TwoBoundingPlanes(
                    Plane.CreateByNormalAndOrigin(leftToRight.Negate(), start),
                    Plane.CreateByNormalAndOrigin(leftToRight, end));

                AddRows(array, noggings, limits, measuringStart, length, plateWidth, noggingDirection, validRange);
            }
        }

        /// <summary>
        /// Whether the rows over a segment run along it: always for rows attached to the plate
        /// side, else by the diagonal placement type (all segments, only sloped ones, or only
        /// horizontal ones).
        /// </summary>
        private bool IsPlacedAlongSegment(XYZ segmentDirection, XYZ leftToRight)
        {
            bool isHorizontal = segmentDirection.CrossProduct(leftToRight).GetLength() < Tolerance;
            switch (Settings.DiagonalSettings.PlacementType)
            {
                case DiagonalNoggingPlacementType.All:
                    return true;
                case DiagonalNoggingPlacementType.OnlySloped:
                    return !isHorizontal;
                case DiagonalNoggingPlacementType.OnlyHorizontal:
                    return isHorizontal;
                default:
                    return true;
            }
        }

        private static XYZ GetExtremeEnd(XYZ start, XYZ end, XYZ bottomToTop, bool highest)
        {
            bool endIsHigher = (end - start).DotProduct(bottomToTop) > 0;
            return endIsHigher == highest ? end : start;
        }

        private double GetFrameHeight(XYZ bottomToTop)
        {
            var points = _framePolygon?.Points;
            if (points == null || points.Count == 0)
            {
                return 0;
            }
            double min = double.MaxValue;
            double max = double.MinValue;
            foreach (XYZ point in points)
            {
                double h = (point - points[0]).DotProduct(bottomToTop);
                min = Math.Min(min, h);
                max = Math.Max(max, h);
            }
            return max - min;
        }
    }
}
