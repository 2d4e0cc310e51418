using System.Collections.Generic;
using System.Linq;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Measure.Combination
{
    /// <summary>
    /// Merges measurements of the same direction only when they lie on the same side of their
    /// elements, so a "by element" rule keeps one line per side.
    /// </summary>
    public class MeasurementJoinBySide : IMeasurementJoinStrategy
    {
        public IEnumerable<Measurement> Join(IEnumerable<Measurement> measurements)
        {
            return measurements
                .GroupBy(m => m.OrderDirection, new ParallelVectorEqualityComparer())
                .SelectMany(direction => direction.GroupBy(m => m.Side).Select(JoinAllMeasurementsRule.Merge))
                .ToList();
        }
    }
}
