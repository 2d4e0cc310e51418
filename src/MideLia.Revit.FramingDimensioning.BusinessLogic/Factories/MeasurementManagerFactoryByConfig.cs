/*
 * Hands out a MeasurementManager for given line settings, each sharing the view provider given at
 * construction, so the view is only looked up when that manager draws.
 */
using Autodesk.Revit.DB;
using MideLia.Common.ValueProviders.Interfaces;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Measure;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model;

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Factories
{
    /// <summary>
    /// Makes the line placer for a configuration's settings in the provided view.
    /// </summary>
    public class MeasurementManagerFactoryByConfig
    {
        private readonly IProvider<View> _viewProvider;

        public MeasurementManagerFactoryByConfig(IProvider<View> viewProvider)
        {
            _viewProvider = viewProvider;
        }

        /// <summary>
        /// Each call makes a new manager. Null settings fall back to a default MeasurementSettings
        /// inside the manager.
        /// </summary>
        public IMeasurementManager Create(MeasurementSettings settings)
        {
            return new MeasurementManager(_viewProvider, settings);
        }
    }
}
