using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MideLia.Repository.Configuration;
using MideLia.Revit.FramingExtensions4D;
using MideLia.Revit.FramingExtensions4D.Classes.Commands;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.WPFStyles.ObservableCollections;
using MideLia.Utilities.AppDomainUtils;
using Xunit;
using ConfigurationType = MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType;

namespace MideLia.Tests
{
    /// <summary>Job 8 (issues 9, 27): framing configuration files, the window's choice, OK and Delete, and the opening configuration picked by width.</summary>
    public class FrameConfigurationTests : OwnSettingsFolderTests
    {
        // The switch a test turns on goes back to what it was (the add-in's default) for the tests after it.
        private readonly bool _conf = GLOBAL_SETTINGS.CONF;

        public override void Dispose()
        {
            GLOBAL_SETTINGS.CONF = _conf;
            base.Dispose();
        }

        private static string FileOf(string name) => Path.Combine(WallPlusConfigRepository.GetConfigurationsRepositoryPath(true), name + ".xml");

        [Fact]
        public void ConfigurationIsReadBackWithItsRangesAndMaterialClassAndPersistingUnderANewNameKeepsTheOldFile()
        {
            var configuration = new FrameConfigurationInfo("Wall A");
            configuration.DefaultCommonFramingSettings.MaterialClass = 7;
            configuration.WindowOpeningsRanges.BearingWalls.Ranges.Add(new CobnfigurationFromToItem { From = 1, To = 3, IsPreassembled = true });
            configuration.Persist();

            FrameConfigurationInfo read = FrameConfigurationInfo.Deserialize(FileOf("Wall A"));

            Assert.Equal((configuration.GUID, "Wall A"), (read.GUID, read.ConfigurationName));
            Assert.Equal(7, read.DefaultVerticalStudsInfo.MaterialClass);
            Assert.Equal(new[] { (0d, false), (1d, true) }, read.WindowOpeningsRanges.BearingWalls.Ranges.Select(x => (x.From, x.IsPreassembled)));
            read.Persist("Wall B");
            new FrameConfigurationInfo("Select Configuration").Persist();
            Assert.Equal(new[] { "Wall A", "Wall B" }, WallPlusConfigRepository.GetConfigurationsRepository().Configurations
                .Select(x => x.Item.ConfigurationName).OrderBy(x => x));
            Assert.Null(FrameConfigurationInfo.Deserialize(FileOf("Missing")));
        }

        [Fact]
        public void ConfigurationWindowOpensOnTheDefaultWhoseEditedStudRowOkSavesAsTheDefaultThatFramesW1()
        {
            var model = new Model();
            FramingTests.SaveStudConfiguration(model.Doc);

            // The window's choice as the command makes it (the steel configuration sorts first), and its stud rows as
            // the wall framing tab builds them (the tab's DefaultFrameInfoWPF can't load without WPF).
            FrameConfigurationInfo opened = FramingConfigurationsCommand.OpenedConfiguration(WallPlusConfigRepository.GetConfigurationsRepository());
            Assert.Equal("Stud 45 x 145", opened.ConfigurationName);
            var types = new BeamTypesCahce();
            types.Fill(model.Doc, BuiltInCategory.OST_StructuralFraming);
            VerticalStudsFrameInfo studs = opened.DefaultVerticalStudsInfo;
            studs.CreateRuleParameters(model.Doc, "", "", types, null, opened.DefaultCommonFramingSettings.ConfigType);
            RuleParameterExtended spacing = studs.RuleParameters.FindParameter("SPLM");
            Assert.Equal("400", spacing.ValueString);

            // OK: the rows are written back and the chosen configuration is saved as the default.
            spacing.ValueString = "600";
            studs.UpdateFromRuleParameters(model.Doc);
            WallPlusConfigRepository.PersistAsDefault(opened, model.Doc);

            Assert.Equal(Result.Succeeded, FramingTests.Run(model, new FrameCommand(), "W1"));
            var members = FramingTests.Members(model.Doc);
            Assert.Contains("622.5,45 622.5,2655", members);
            Assert.DoesNotContain("422.5,45 422.5,2655", members);
        }

        [Fact]
        public void DeleteInTheConfigurationWindowTakesTheConfigurationOutOfTheRepositoryFrameReads()
        {
            new FrameConfigurationInfo("Wall A").Persist();
            WallPlusConfigRepository.PersistAsDefault(new FrameConfigurationInfo("Wall B"), new Document());
            Assert.Equal("Wall B", (DefaultConfigurationName.GetCurrentConfig() as FrameConfigurationInfo)?.ConfigurationName);
            FrameConfigurationInfo chosen = FramingConfigurationsCommand.OpenedConfiguration(WallPlusConfigRepository.GetConfigurationsRepository());

            FramingConfigurationsCommand.Delete(chosen);

            Assert.Equal(new[] { "Wall A" }, WallPlusConfigRepository.GetCachedConfigurationsRepository(true).Configurations.Select(x => x.Item.ConfigurationName));
            Assert.IsNotType<FrameConfigurationInfo>(DefaultConfigurationName.GetCurrentConfig());
        }

        [Fact]
        public void OpeningConfigurationIsPickedByCategoryAndTheWidthRangeItFallsIn()
        {
            GLOBAL_SETTINGS.CONF = true;
            var configuration = new FrameConfigurationInfo("Wall A");
            configuration.Persist();
            var data = new FrameConfigurationData(configuration.GUID, "Wall A", ConfigurationType.Wood, BearingType.Bearing);
            var narrow = new FrameInfoOpeningConfig { ConfigurationName = "Narrow" };
            var wide = new FrameInfoOpeningConfig { ConfigurationName = "Wide" };
            narrow.Persist(data);
            wide.Persist(data);
            var ranges = configuration.WindowOpeningsRanges.BearingWalls.Ranges;
            ranges.Clear();
            ranges.Add(new CobnfigurationFromToItem { From = 0, To = 1, ConfigurationGUID = new ConfigurationNameAndGuid { GUID = narrow.GUID } });
            ranges.Add(new CobnfigurationFromToItem { From = 1, To = 3, ConfigurationGUID = new ConfigurationNameAndGuid { GUID = wide.GUID }, IsPreassembled = true });
            ranges.Add(new CobnfigurationFromToItem { From = 3, To = 9 });

            string Picked(BuiltInCategory category, double width) =>
                (configuration.GetDefaultOpeningFramingSettings(data, (int)category, width) as FrameInfoOpeningConfig)?.ConfigurationName;

            Assert.Equal(new[] { "Narrow", "Wide", "Wide", "Wide" }, new[] { 0.5, 1, 2, 5 }.Select(w => Picked(BuiltInCategory.OST_Windows, w)));
            Assert.True(configuration.GetDefaultOpeningFramingSettings(data, (int)BuiltInCategory.OST_Windows, 2).IsPreassembled);
            // Door ranges name no configuration: the default opening framing is used.
            Assert.Null(Picked(BuiltInCategory.OST_Doors, 2));
            Assert.Equal(WallOpeningType.Door, data.OpeningType);
        }

        [Fact]
        public void BraceAngleRowShowsDegreesAndAnEditedAngleIsReadBack()
        {
            var doc = new Document();
            var brace = new BracingInfo { MinimumAngle = Math.PI / 4 };
            var tab = new BracingInfoVM(brace, null, ConfigurationType.Wood, false);
            tab.CreateRuleParameters(doc, "", null, ConfigurationType.Wood);
            RuleParameterExtended row = tab.RuleParameters.FindParameter("ruleMinimumAngle");

            Assert.Equal("45°", row.ValueString);
            row.ValueString = "30°";
            tab.UpdateFromRuleParameters(doc);
            Assert.Equal(Math.PI / 6, brace.MinimumAngle, 9);
        }
    }
}
