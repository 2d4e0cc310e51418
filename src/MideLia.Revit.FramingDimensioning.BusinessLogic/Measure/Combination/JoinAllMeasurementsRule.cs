using System.Collections.Generic;
using System.Linq;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Measure.Combination
{
    /// <summary>
    /// Merges all measurements running in the same direction into one line holding all their
    /// references; the merged line lies where the first of them lay.
    /// </summary>
    public class JoinAllMeasurementsRule : IMeasurementJoinStrategy
    {
        public IEnumerable<Measurement> Join(IEnumerable<Measurement> measurements)
        {
            return measurements
                .GroupBy(m => m.OrderDirection, new ParallelVectorEqualityComparer())
                .Select(Merge)
                .ToList();
        }

        internal static Measurement Merge(IEnumerable<Measurement> group)
        {
            var list = group.ToList();
            var merged = list[0].Copy();
            foreach (var measurement in list.Skip(1))
            {
                merged.AddRange(measurement.Points);
            }

            if (list[0].MeasureLine != null)
            {
                merged.PlaceLineThrough(list[0].MeasureLine.GetEndPoint(0));
            }

            return merged;
        }
    }
}
