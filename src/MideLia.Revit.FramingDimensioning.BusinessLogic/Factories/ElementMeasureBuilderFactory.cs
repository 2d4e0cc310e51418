/*
 * Each Create call passes the whole configuration to a new ElementMeasureBuilder, so builders keep
 * no state through this factory.
 */
using MideLia.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Factories
{
    /// <summary>
    /// Measures by all rules of the configuration.
    /// </summary>
    public class ElementMeasureBuilderFactory : IElementMeasureBuilderFactory<MeasureConfiguration>
    {
        public IElementMeasureBuilder Create(MeasureConfiguration configuration)
        {
            return new ElementMeasureBuilder(configuration);
        }
    }
}
