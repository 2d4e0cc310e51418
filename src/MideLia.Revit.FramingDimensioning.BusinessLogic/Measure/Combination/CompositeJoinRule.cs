using System.Collections.Generic;
using System.Linq;

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Measure.Combination
{
    /// <summary>
    /// Runs the strategies one after the other, each on the result of the previous one.
    /// </summary>
    public class CompositeJoinRule : IMeasurementJoinStrategy
    {
        private readonly List<IMeasurementJoinStrategy> _strategies;

        public CompositeJoinRule(IEnumerable<IMeasurementJoinStrategy> strategies)
        {
            _strategies = strategies.ToList();
        }

        public IEnumerable<Measurement> Join(IEnumerable<Measurement> measurements)
        {
            var result = measurements.ToList();
            foreach (var strategy in _strategies)
            {
                result = strategy.Join(result).ToList();
            }

            return result;
        }
    }
}
