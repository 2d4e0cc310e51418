using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.GeometryAnalyzer.ValueObjects;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.Intersect;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing
{
    /// <summary>
    /// Sizes, order and framing state of the openings of a frame.
    /// </summary>
    public static class FrameOpeningUtils
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// True when the opening has a frame under its sill with members along the frame.
        /// </summary>
        public static bool DoesSillFrameExists(FrameOpening fOpening, FrameVectorBase fv)
        {
            return HasHorizontalSegments(fOpening?.SillFrame, fv);
        }

        /// <summary>
        /// True when the opening has a frame over its header with members along the frame.
        /// </summary>
        public static bool DoesHeaderFrameExists(FrameOpening fOpening, FrameVectorBase fv)
        {
            return HasHorizontalSegments(fOpening?.HeaderFrame, fv);
        }

        private static bool HasHorizontalSegments(DataClasses.Opening.Header.OpeningHeaderFrame frame, FrameVectorBase fv)
        {
            if (frame == null)
            {
                return false;
            }
            return frame.GetAllSegments(true).Any(x =>
            {
                Curve curve = x?.ProfileCurve?.GetCurve();
                if (curve == null)
                {
                    return false;
                }
                if (fv?.LeftToRight == null)
                {
                    return true;
                }
                return Math.Abs((curve.GetEndPoint(1) - curve.GetEndPoint(0)).DotProduct(fv.LeftToRight)) > Tolerance;
            });
        }

        /// <summary>
        /// The opening's width and height: a door's or window's own (or its type's) width and
        /// height, or the extent of a rectangular opening cut in the host.
        /// </summary>
        public static void GetWidthAndHeight(Element opening, Element host, out double width, out double height)
        {
            width = 0;
            height = 0;
            if (opening is FamilyInstance instance)
            {
                width = GetSize(instance, BuiltInParameter.FAMILY_WIDTH_PARAM, "Width");
                height = GetSize(instance, BuiltInParameter.FAMILY_HEIGHT_PARAM, "Height");
                return;
            }
            if (opening is Autodesk.Revit.DB.Opening hostOpening && hostOpening.BoundaryRect != null && hostOpening.BoundaryRect.Count >= 2)
            {
                XYZ start = hostOpening.BoundaryRect[0];
                XYZ end = hostOpening.BoundaryRect[1];
                XYZ diagonal = end - start;
                height = Math.Abs(diagonal.Z);
                width = Math.Sqrt(diagonal.X * diagonal.X + diagonal.Y * diagonal.Y);
                return;
            }
            BoundingBoxXYZ box = opening?.get_BoundingBox(null);
            if (box != null)
            {
                XYZ size = box.Max - box.Min;
                height = size.Z;
                width = Math.Sqrt(size.X * size.X + size.Y * size.Y);
            }
        }

        public static double GetWidth(Element opening)
        {
            GetWidthAndHeight(opening, null, out double width, out _);
            return width;
        }

        private static double GetSize(FamilyInstance instance, BuiltInParameter builtIn, string name)
        {
            Parameter parameter = instance.get_Parameter(builtIn) ?? instance.LookupParameter(name)
                                  ?? instance.Symbol?.get_Parameter(builtIn) ?? instance.Symbol?.LookupParameter(name);
            return parameter != null && parameter.StorageType == StorageType.Double ? parameter.AsDouble() : 0;
        }

        /// <summary>
        /// The openings from the lowest to the highest (by the lowest point of their outline along
        /// the direction), the ones at the same height in their former order.
        /// </summary>
        public static List<FrameOpening> SortFrameOpenings(List<FrameOpening> openings, XYZ bottomToTop)
        {
            if (openings == null)
            {
                return new List<FrameOpening>();
            }
            return openings.Select((opening, index) => new { opening, index })
                .OrderBy(x => Math.Round(GetLowestPosition(x.opening, bottomToTop), 6))
                .ThenBy(x => x.index)
                .Select(x => x.opening)
                .ToList();
        }

        private static double GetLowestPosition(FrameOpening opening, XYZ bottomToTop)
        {
            var model = opening?.OpeningInfo?.ProfileOfOpening;
            var curves = new List<Curve>();
            if (model?.BottomCurves != null)
            {
                curves.AddRange(model.BottomCurves.Where(x => x != null));
            }
            if (!curves.Any() && model?.TopCurves != null)
            {
                curves.AddRange(model.TopCurves.Where(x => x != null));
            }
            if (!curves.Any() || bottomToTop == null)
            {
                return double.MaxValue;
            }
            return curves.SelectMany(x => new[] { x.GetEndPoint(0), x.GetEndPoint(1) }).Min(x => x.DotProduct(bottomToTop));
        }

        /// <summary>
        /// The opening of the frame that has a segment (header, sill, king or trimmer) with the
        /// UID; null when none has.
        /// </summary>
        public static FrameOpening SearchFrameOpeningBySegmentUid(TotalFrame frame, string segmentUid)
        {
            if (frame?.FrameOpenings == null || string.IsNullOrWhiteSpace(segmentUid))
            {
                return null;
            }
            return frame.FrameOpenings.FirstOrDefault(opening =>
                opening != null &&
                (opening.OpeningHeader?.TopSegment?.UID == segmentUid
                 || opening.OpeningSill?.BottomSegment?.UID == segmentUid
                 || opening.GetAllKingStudSegments().Any(x => x?.UID == segmentUid)
                 || opening.GetAllTrimmerStudSegments().Any(x => x?.UID == segmentUid)));
        }
    
        /// <summary>
        /// True when the middle point and both end points reach the host's profile going in the
        /// direction (a header can be stood on the profile above it, a sill on the one below).
        /// </summary>
        public static bool CanPointsConnectToProfileByDirection(IProfileIntersectionProvider intersectManager, XYZ middlePoint,
            XYZ startPoint, XYZ endPoint, XYZ direction)
        {
            if (intersectManager == null || direction == null)
            {
                return false;
            }
            foreach (XYZ point in new[] { middlePoint, startPoint, endPoint })
            {
                if (point == null)
                {
                    return false;
                }
                intersectManager.ProvideIntersection(null, point, direction, out _, out XYZ reached);
                if (reached == null)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
