using System.Collections.Generic;
using System.Linq;

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Measure.Combination
{
    /// <summary>
    /// Collects groups of measurements (e.g. from several tabs of a rule) and joins them into one
    /// set: lines of the same direction merged, repeats dropped.
    /// </summary>
    public class MeasurementsJoiner
    {
        private readonly List<Measurement> _measurements = new List<Measurement>();
        private readonly IMeasurementJoinStrategy _strategy;

        public MeasurementsJoiner()
            : this(new CompositeJoinRule(new IMeasurementJoinStrategy[] { new JoinAllMeasurementsRule(), new UniqueFilterRule() }))
        {
        }

        public MeasurementsJoiner(IMeasurementJoinStrategy strategy)
        {
            _strategy = strategy;
        }

        public void AddGroup(IEnumerable<Measurement> measurements)
        {
            _measurements.AddRange(measurements);
        }

        public IEnumerable<Measurement> GetJoined()
        {
            return _strategy.Join(_measurements.ToList());
        }
    }
}
