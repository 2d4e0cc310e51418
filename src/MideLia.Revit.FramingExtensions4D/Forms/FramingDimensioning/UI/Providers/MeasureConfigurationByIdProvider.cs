using System.Collections.Generic;
using System.Linq;
using MideLia.Common.ValueProviders.Interfaces;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;

namespace MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Providers
{
    /// <summary>
    /// Picks the configuration with the ID of the given one (e.g. the repository's default
    /// configuration) as the one selected first; null when there is none.
    /// </summary>
    public class MeasureConfigurationByIdProvider : ICollectionItemProvider<MeasureConfigurationWrapper>
    {
        private readonly MeasureConfiguration _configuration;

        public MeasureConfigurationByIdProvider(MeasureConfiguration configuration)
        {
            _configuration = configuration;
        }

        public MeasureConfigurationWrapper Provide(IEnumerable<MeasureConfigurationWrapper> items)
        {
            return _configuration == null ? null : items.FirstOrDefault(item => item.Model.ID == _configuration.ID);
        }
    }
}
