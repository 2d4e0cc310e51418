using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.CncWood;
using MideLia.CncWood.ExporterConfiguration;
using MideLia.CncWood.ExporterConfiguration.ElementMarking;
using MideLia.CncWood.ExporterConfiguration.ExportConfigMapping;
using MideLia.ElementExtentions;
using MideLia.ElementExtentions.StorageClasses.CNC.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using Xunit;

namespace MideLia.Tests
{
    /// <summary>Job 16: the view models behind the CNC export configuration windows.</summary>
    public class CncExportConfigurationTests
    {
        [Fact]
        public void EveryElementIsOfferedTheDefaultExportConfigurationWhoseMarkingChoiceIsSaved()
        {
            var model = new Model();
            var docH = new DocumentContainer(model.UiApp);
            var sawType = Core.SawType;
            Core.SawType = CncType.FramingSawHundegger;
            try
            {
                var mapping = new ExportConfigMappingViewModel(docH, new List<Element> { model.Named["W1"], model.Named["W2"] }, "CNC Configuration");
                mapping.ViewLoaded();

                var repository = new ExportConfigRepository(Core.GetActiveConfigurationsLocation());
                var configs = repository.GetConfigBaseInfo(true);
                var expected = repository.GetDefaultConfig(true)?.Item?.GUID ?? configs.First().GUID;
                Assert.Equal(2, mapping.Items.Count);
                Assert.All(mapping.Items, item => Assert.Equal(expected, item.SelectedConfiguration.GUID));

                var marking = new ElementMarkingConfigSelectionViewModel(docH, mapping.Items[0].SelectedConfiguration);

                Assert.NotEmpty(marking.AvailableConfigurations);
                var saved = new MarkingConfigRepository(MarkingConfigVM.GetPath(mapping.Items[0].SelectedConfiguration.GetDirectoryByConfigName()));
                Assert.Equal(marking.CurrentConfig.ConfigurationName, saved.DefaultConfigInfo.ConfigurationName);
            }
            finally
            {
                Core.SawType = sawType;
            }
        }
    }
}
