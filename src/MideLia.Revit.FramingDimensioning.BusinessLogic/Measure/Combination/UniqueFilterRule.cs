using System.Collections.Generic;
using System.Linq;

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Measure.Combination
{
    /// <summary>
    /// Drops lines that measure nothing (fewer than two references) and lines that repeat the
    /// references of an earlier line in the same direction.
    /// </summary>
    public class UniqueFilterRule : IMeasurementJoinStrategy
    {
        public IEnumerable<Measurement> Join(IEnumerable<Measurement> measurements)
        {
            var seen = new HashSet<string>();
            var result = new List<Measurement>();
            foreach (var measurement in measurements)
            {
                if (measurement.TotalSegements < 1)
                {
                    continue;
                }

                var d = measurement.OrderDirection;
                var key = string.Join("|", measurement.Points.Select(p => p.Key).OrderBy(k => k))
                          + "@" + System.Math.Round(System.Math.Abs(d.X), 3) + "," + System.Math.Round(System.Math.Abs(d.Y), 3) + "," + System.Math.Round(System.Math.Abs(d.Z), 3);
                if (seen.Add(key))
                {
                    result.Add(measurement);
                }
            }

            return result;
        }
    }
}
