using System.Collections.Generic;

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Measure.Combination
{
    /// <summary>
    /// Turns a list of measurements into the dimension lines to draw, e.g. by merging lines that
    /// run in the same direction.
    /// </summary>
    public interface IMeasurementJoinStrategy
    {
        IEnumerable<Measurement> Join(IEnumerable<Measurement> measurements);
    }
}
