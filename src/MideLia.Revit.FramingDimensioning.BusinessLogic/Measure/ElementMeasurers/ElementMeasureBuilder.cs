/*
 * Turns a set of elements into measurements grouped per rule tab, with their lines not yet placed.
 * Build gives each element to the first rule that matches it, then to that rule's tab for how the
 * element lies in the view. It then adds one Measurement per enabled direction to a
 * MeasurementInfo shared by every element of that tab. A side setting that is not fixed is taken
 * from where the element sits relative to the mean center of all elements. Once all elements are
 * collected, each tab's lines are either joined by side or only cleared of repeats, depending on
 * the rule's JoinMeasures flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Factories;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Measure.Combination;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers
{
    /// <summary>
    /// Measures elements by the rules of a configuration: the first rule matching an element picks
    /// the tab for how the element lies in the view; the tab's enabled directions each give a line
    /// over the element's outer faces, put on the configured side. Lines of a rule tab are joined
    /// when the rule joins its measures.
    /// </summary>
    public class ElementMeasureBuilder : IElementMeasureBuilder
    {
        private readonly MeasureConfiguration _configuration;

        public ElementMeasureBuilder(MeasureConfiguration configuration)
        {
            _configuration = configuration;
        }

        public SystemMeasurementInfo Build(IEnumerable<Element> elements, View view)
        {
            // Null entries are dropped here, so later steps never see them.
            var elementList = elements.Where(e => e != null).ToList();
            // Elements with neither a bounding box nor a location give no center and are left out
            // of the average.
            var centers = elementList.Select(e => ElementReferences.Center(e, view)).Where(c => c != null).ToList();
            // Example: centers (0,0,0) and (4,2,0) average to (2,1,0). If no element has a center,
            // the view origin is the reference point.
            var overallCenter = centers.Count > 0
                ? centers.Aggregate(XYZ.Zero, (a, b) => a + b) / centers.Count
                : view.Origin;

            // Keyed by the tab object, so every element matching the same tab adds to one shared
            // MeasurementInfo.
            var infos = new Dictionary<MeasureDetails, MeasurementInfo>();
            foreach (var element in elementList)
            {
                // Rule order matters: an element belongs only to the first matching rule. Elements
                // matching no rule are not measured.
                var rule = _configuration.Rules.FirstOrDefault(r => r.Matches(element));
                if (rule == null)
                {
                    continue;
                }

                var viewType = GetViewType(element, view);
                // A rule with no tab for this orientation leaves the element unmeasured.
                var details = rule.MeasureDetails.FirstOrDefault(md => md.ViewType == viewType);
                if (details == null)
                {
                    continue;
                }

                MeasurementInfo info;
                if (!infos.TryGetValue(details, out info))
                {
                    info = new MeasurementInfo(rule, details);
                    infos.Add(details, info);
                }

                info.Measurables.Add(element);
                // An element without a center gets a zero offset, which the side choice counts as
                // positive, giving side 1.
                var offsetFromCenter = (ElementReferences.Center(element, view) ?? overallCenter) - overallCenter;
                if (details.HorizontalDetails != null && details.HorizontalDetails.IsEnabled)
                {
                    // A line along the view's right direction takes its side from the offset along
                    // the up direction, so an element above the mean center goes to side 1.
                    var side = ToSide(details.HorizontalDetails.HorizontalDimensionSide, offsetFromCenter.DotProduct(view.UpDirection));
                    AddMeasurement(info, element, view.RightDirection, side, view);
                }
                if (details.VerticalDetails != null && details.VerticalDetails.IsEnabled)
                {
                    var side = ToSide(details.VerticalDetails.VerticalDimensionSide, offsetFromCenter.DotProduct(view.RightDirection));
                    AddMeasurement(info, element, view.UpDirection, side, view);
                }
                // Length lines are only made for diagonal elements.
                if (details.LengthDetails != null && details.LengthDetails.IsEnabled && viewType == ElementViewType.Diagonal)
                {
                    // GetViewType only returns Diagonal for a bound LocationCurve, so this cast
                    // holds.
                    var curve = ((LocationCurve)element.Location).Curve;
                    var direction = ViewDirections.InViewPlane(view, curve.GetEndPoint(1) - curve.GetEndPoint(0)).Normalize();
                    AddMeasurement(info, element, direction, 1, view);
                }
            }

            // Plane through the view origin facing the viewer, passed to the side-based joiners.
            var plane = Plane.CreateByNormalAndOrigin(view.ViewDirection, view.Origin);
            var result = new SystemMeasurementInfo();
            foreach (var info in infos.Values)
            {
                // Replaces the raw per-element lines with the joined or de-duplicated list.
                info.Measurements = Join(info, plane, view).ToList();
                result.MeasureInfos.Add(info);
            }

            return result;
        }

        /// <summary>
        /// Horizontal when the element's location curve runs along the view's right direction,
        /// vertical along its up direction, diagonal at any other angle in the view plane; a
        /// curve seen end-on, or an element without a curve, is a section.
        /// </summary>
        public static ElementViewType GetViewType(Element element, View view)
        {
            // An element without a location curve, or with an unbound one, cannot be oriented and
            // is treated as a section.
            var locationCurve = element.Location as LocationCurve;
            if (locationCurve == null || !locationCurve.Curve.IsBound)
            {
                return ElementViewType.Section;
            }

            var curve = locationCurve.Curve;
            var inPlane = ViewDirections.InViewPlane(view, curve.GetEndPoint(1) - curve.GetEndPoint(0));
            // A curve along the view direction projects to almost nothing in the view plane. The
            // 1e-6 tolerance catches this before the direction tests.
            if (inPlane.GetLength() < 1e-6)
            {
                return ElementViewType.Section;
            }
            // Horizontal is tested before vertical, so it wins if both tests would pass.
            if (ViewDirections.IsHorizontal(view, inPlane))
            {
                return ElementViewType.Horizontal;
            }
            if (ViewDirections.IsVertical(view, inPlane))
            {
                return ElementViewType.Vertical;
            }

            return ElementViewType.Diagonal;
        }

        /// <summary>
        /// Top gives 1 and Bottom gives -1. Any other setting follows the sign of the offset, with
        /// zero counting as 1.
        /// </summary>
        private static int ToSide(VerticalDirection direction, double offsetUp)
        {
            switch (direction)
            {
                case VerticalDirection.Top:
                    return 1;
                case VerticalDirection.Bottom:
                    return -1;
                default:
                    return offsetUp >= 0 ? 1 : -1;
            }
        }

        private static int ToSide(HorizontalDirection direction, double offsetRight)
        {
            switch (direction)
            {
                case HorizontalDirection.Right:
                    return 1;
                case HorizontalDirection.Left:
                    return -1;
                default:
                    return offsetRight >= 0 ? 1 : -1;
            }
        }

        /// <summary>
        /// A measurement with no references is dropped. One with a single reference is kept here
        /// but later removed by UniqueFilterRule or skipped when drawing.
        /// </summary>
        private static void AddMeasurement(MeasurementInfo info, Element element, XYZ direction, int side, View view)
        {
            var measurement = new Measurement(direction, side);
            measurement.AddRange(ElementReferences.Extremes(element, direction, view));
            if (measurement.Points.Count > 0)
            {
                info.Measurements.Add(measurement);
            }
        }

        /// <summary>
        /// With JoinMeasures the vertical and horizontal lines are joined by the tab's side
        /// settings; other lines, and all lines of a rule that does not join, only lose repeats.
        /// </summary>
        private static IEnumerable<Measurement> Join(MeasurementInfo info, Plane plane, View view)
        {
            var unique = new UniqueFilterRule();
            // Without joining, UniqueFilterRule only removes lines with fewer than two references
            // and lines repeating an earlier line's references in the same direction.
            if (!info.Rule.CommonDetails.JoinMeasures)
            {
                return unique.Join(info.Measurements);
            }

            var joiner = new RuleInterTabJoinDimensionLines(info.Rule);
            // Lines are sorted by their own direction, not by the tab that made them.
            var vertical = info.Measurements.Where(m => ViewDirections.IsVertical(view, m.OrderDirection)).ToList();
            var horizontal = info.Measurements.Where(m => ViewDirections.IsHorizontal(view, m.OrderDirection)).ToList();
            // The rest, such as the length lines of diagonal elements, are never merged, only
            // cleared of repeats.
            var other = info.Measurements.Except(vertical).Except(horizontal).ToList();

            // Vertical lines are joined with the tab's vertical settings and horizontal lines with
            // its horizontal settings. The results are concatenated in the order vertical,
            // horizontal, other.
            return joiner.StandardJoinByDetails(info.Details.VerticalDetails, plane, true).Join(vertical)
                .Concat(joiner.StandardJoinByDetails(info.Details.HorizontalDetails, plane, false).Join(horizontal))
                .Concat(unique.Join(other))
                .ToList();
        }
    }
}
