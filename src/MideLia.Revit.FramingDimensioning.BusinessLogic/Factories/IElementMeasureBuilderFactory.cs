using MideLia.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers;

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Factories
{
    /// <summary>
    /// Makes the measure builder for a configuration.
    /// </summary>
    public interface IElementMeasureBuilderFactory<TConfiguration>
    {
        IElementMeasureBuilder Create(TConfiguration configuration);
    }
}
