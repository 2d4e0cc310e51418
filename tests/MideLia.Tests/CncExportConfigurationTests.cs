/*
 * Drives the CNC export configuration view models and checks what they save. The mapping view
 * model makes and offers the default export configuration when none exists.
 * MarkingConfigVM.GetConfig makes one on a fresh install, or else returns the marking named as
 * default for the default export configuration, the same marking FrameAnalyzerConfiguration.Load
 * uses. Core.SawType is process-wide, so each test sets its own and Dispose restores it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.CncWood;
using MideLia.CncWood.ExporterConfiguration;
using MideLia.CncWood.ExporterConfiguration.ElementMarking;
using MideLia.CncWood.ExporterConfiguration.ExportConfigMapping;
using MideLia.ElementExtentions;
using MideLia.ElementExtentions.StorageClasses.CNC.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using MideLia.Utilities.AppDomainUtils;
using Xunit;

namespace MideLia.Tests
{
    /// <summary>Job 16: the view models behind the CNC export configuration windows.</summary>
    public class CncExportConfigurationTests : OwnSettingsFolderTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so this holds the saw type from before the
        /// test changed it.
        /// </summary>
        private readonly CncType _sawType = Core.SawType;

        public override void Dispose()
        {
            // Restored before base.Dispose runs, so the base class's teardown sees the saw type
            // the test found.
            Core.SawType = _sawType;
            base.Dispose();
        }

        [Fact]
        public void EveryElementIsOfferedTheDefaultExportConfigurationWhoseMarkingChoiceIsSaved()
        {
            var model = new Model();
            var docH = new DocumentContainer(model.UiApp);
            Core.SawType = CncType.FramingSawHundegger;
            var mapping = new ExportConfigMappingViewModel(docH, new List<Element> { model.Named["W1"], model.Named["W2"] }, "CNC Configuration");
            mapping.ViewLoaded();

            // None was saved: the default configuration is made and offered.
            var made = new ExportConfigRepository(Core.GetActiveConfigurationsLocation()).GetConfigBaseInfo(false).Single();
            Assert.Equal(ExportConfigManager.DefaultConfigurationName, made.ConfigurationName);
            Assert.Equal(2, mapping.Items.Count);
            // One item per element passed in, and both are preset to the configuration just made.
            Assert.All(mapping.Items, item => Assert.Equal(made.GUID, item.SelectedConfiguration.GUID));

            // Only constructing the view model happens here; the check below reads back from the
            // chosen configuration's folder that its saved default marking carries CurrentConfig's
            // name.
            var marking = new ElementMarkingConfigSelectionViewModel(docH, mapping.Items[0].SelectedConfiguration);

            var saved = new MarkingConfigRepository(MarkingConfigVM.GetPath(made.GetDirectoryByConfigName()));
            Assert.Equal(marking.CurrentConfig.ConfigurationName, saved.DefaultConfigInfo.ConfigurationName);
        }

        [Fact]
        public void MarkingConfigurationOnAFreshInstallEditsTheMarkingOfTheDefaultExportConfigurationItMakes()
        {
            // No Model and nothing saved beforehand: GetConfig alone has to create the export
            // configuration.
            Core.SawType = CncType.KapLines;

            var marking = MarkingConfigVM.GetConfig();

            var made = new ExportConfigRepository(Core.GetActiveConfigurationsLocation()).GetDefaultConfig(true).Item;
            Assert.Equal(ExportConfigManager.DefaultConfigurationName, made.ConfigurationName);
            var markings = new MarkingConfigRepository(MarkingConfigVM.GetPath(made.GetDirectoryByConfigName()));
            // The marking handed back for editing is, by GUID, the default marking stored under
            // the export configuration just made.
            Assert.Equal(marking.GUID, markings.GetDefaultConfig().Item.GUID);
        }

        [Fact]
        public void ConfigureMarkingEditsTheSavedMarkingTheExportUses()
        {
            var model = new Model();
            Core.SawType = CncType.FramingSawEngel;
            var repository = new ExportConfigRepository(Core.GetActiveConfigurationsLocation());
            repository.SaveAsDefault(new ExportConfiguration { ConfigurationName = "Marks" });
            var markings = new MarkingConfigRepository(MarkingConfigVM.GetPath(repository.GetDefaultOrFirstConfig().GetDirectoryByConfigName()));
            // Two markings are saved and the default names the second, so a result equal to chosen
            // comes from the default name rather than from taking the first.
            new MarkingConfigVM().Persist("Blank", markings.Path);
            var chosen = new MarkingConfigVM();
            chosen.Persist("Stud numbers", markings.Path);
            markings.DefaultConfigInfo.ConfigurationName = "Stud numbers";
            // Persisting writes the new default name to disk, where GetConfig and Load read it.
            markings.DefaultConfigInfo.Persist();

            var edited = MarkingConfigVM.GetConfig();

            Assert.Equal(chosen.GUID, edited.GUID);
            var exported = FrameAnalyzerConfiguration.Load(new DocumentContainer(model.UiApp), repository.GetDefaultOrFirstConfig());
            Assert.Equal(chosen.GUID, exported.MarkingConfig.GUID);
        }
    }
}
