/*
 * Places and draws every measurement of a SystemMeasurementInfo. Lines are grouped by parallel
 * direction, then by side. Within each group the outermost measured point along the side vector is
 * the base, and lines are sorted by span, so shorter lines sit nearer the elements. Each line is
 * drawn through the Dimensioner using the dimension type of its rule, and can get a text note
 * carrying the rule name at its start.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Common.ValueProviders.Interfaces;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Measure
{
    /// <summary>
    /// Stacks the lines of each direction and side outward from the measured points: the shortest
    /// line nearest, at FirstLineOffset, each next one LineSpacing further (both scaled by the
    /// view scale); then draws them with the style of their rule.
    /// </summary>
    public class MeasurementManager : IMeasurementManager
    {
        private readonly IProvider<View> _viewProvider;
        private readonly MeasurementSettings _settings;

        public MeasurementManager(IProvider<View> viewProvider, MeasurementSettings settings)
        {
            _viewProvider = viewProvider;
            // Null settings mean default offsets, spacing and note options.
            _settings = settings ?? new MeasurementSettings();
        }

        public IList<Dimension> Draw(SystemMeasurementInfo measurements, Dimensioner dimensioner, out IList<TextNote> notes)
        {
            var view = _viewProvider.Provide();
            var document = view.Document;
            var dimensions = new List<Dimension>();
            notes = new List<TextNote>();

            // Lines with fewer than two references are removed before grouping, so they neither
            // take a stacking slot nor move the outermost point.
            var lines = measurements.MeasureInfos
                .SelectMany(info => info.Measurements.Where(m => m.TotalSegements > 0).Select(m => new { Info = info, Measurement = m }))
                .ToList();

            foreach (var directionGroup in lines.GroupBy(l => l.Measurement.OrderDirection, new ParallelVectorEqualityComparer()))
            {
                foreach (var sideGroup in directionGroup.GroupBy(l => l.Measurement.Side))
                {
                    // Side values of zero or more map to 1, negative ones to -1.
                    var side = sideGroup.Key >= 0 ? 1 : -1;
                    var sideVector = ViewDirections.SideVector(view, directionGroup.Key).Multiply(side);
                    // Each group holds at least one line with references, so Max always has
                    // values.
                    var outermost = sideGroup.SelectMany(l => l.Measurement.Points).Max(p => p.Point.DotProduct(sideVector));
                    var ordered = sideGroup.OrderBy(l => Span(l.Measurement)).ToList();
                    for (var i = 0; i < ordered.Count; i++)
                    {
                        var measurement = ordered[i].Measurement;
                        // Example: with FirstLineOffset 0.02, LineSpacing 0.01, view scale 50 and
                        // i = 1, the line sits at outermost + 1.5 along the side vector.
                        var distance = outermost + (_settings.FirstLineOffset + i * _settings.LineSpacing) * view.Scale;
                        var first = measurement.Points[0].Point;
                        // Moves the first point out to that distance along the side vector,
                        // keeping its other components. PlaceLineThrough then spans the references
                        // along the line's direction.
                        measurement.PlaceLineThrough(first + sideVector.Multiply(distance - first.DotProduct(sideVector)));

                        var dimension = dimensioner.Create(view, measurement, RuleDimensionType(document, ordered[i].Info));
                        // A line with no dimension drawn gets no note, but its index i is still
                        // used, so the next line stays one spacing further out.
                        if (dimension == null)
                        {
                            continue;
                        }

                        dimensions.Add(dimension);
                        if (_settings.AddCornerTextNotes && !string.IsNullOrEmpty(ordered[i].Info.Rule.Name))
                        {
                            // Notes use the first TextNoteType found in the document.
                            var noteTypeId = new FilteredElementCollector(document).OfClass(typeof(TextNoteType)).FirstElementId();
                            notes.Add(TextNote.Create(document, view.Id, measurement.MeasureLine.GetEndPoint(0), ordered[i].Info.Rule.Name, noteTypeId));
                        }
                    }
                }
            }

            return dimensions;
        }

        private static double Span(Measurement measurement)
        {
            var along = measurement.Points.Select(p => p.Point.DotProduct(measurement.OrderDirection)).ToList();
            return along.Max() - along.Min();
        }

        private static DimensionType RuleDimensionType(Document document, MeasurementInfo info)
        {
            var id = info.Rule.CommonDetails.DimensionTypeId;
            // An id of zero or below, or an element that is not a DimensionType, gives null. The
            // Dimensioner then uses its own type or the document default.
            return id > 0 ? document.GetElement(new ElementId(id)) as DimensionType : null;
        }
    }
}
