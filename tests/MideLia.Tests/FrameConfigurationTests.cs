/*
 * Tests for framing configurations. Each test saves FrameConfigurationInfo files, reads them back
 * through WallPlusConfigRepository, and calls the configuration commands' static helpers
 * (OpenedConfiguration, SaveAs, Rename, Delete). Several tests then run FrameCommand on wall W1
 * through the FramingTests helpers and compare member coordinate strings of the form "x1,y1
 * x2,y2". Other tests pick opening configurations by width and edit rule-parameter rows of the
 * brace and V-join tabs. The static GLOBAL_SETTINGS.CONF is shared by all tests, so each instance
 * records it and puts it back on disposal.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Repository.Configuration;
using MideLia.Revit.FramingExtensions4D;
using MideLia.Revit.FramingExtensions4D.Classes.Commands;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.WPFStyles.ObservableCollections;
using MideLia.Utilities.AppDomainUtils;
using Xunit;
using ConfigurationType = MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType;

namespace MideLia.Tests
{
    /// <summary>Job 8: framing configuration files, the window's choice, OK, Save As, Rename and Delete, and the opening configuration picked by width.</summary>
    public class FrameConfigurationTests : OwnSettingsFolderTests
    {
        // The switch a test turns on goes back to what it was (the add-in's default) for the tests after it.
        private readonly bool _conf = GLOBAL_SETTINGS.CONF;

        /// <summary>
        /// xUnit creates one instance per test, so _conf holds the value from before this test.
        /// Restoring it before the base disposal keeps a test that switches CONF on from affecting
        /// later tests.
        /// </summary>
        public override void Dispose()
        {
            GLOBAL_SETTINGS.CONF = _conf;
            base.Dispose();
        }

        /// <summary>
        /// Builds the path of a configuration's XML file: the repository folder plus the
        /// configuration name and ".xml".
        /// </summary>
        private static string FileOf(string name) => Path.Combine(WallPlusConfigRepository.GetConfigurationsRepositoryPath(true), name + ".xml");

        [Fact]
        public void ConfigurationIsReadBackWithItsRangesAndMaterialClassAndPersistingUnderANewNameKeepsTheOldFile()
        {
            var configuration = new FrameConfigurationInfo("Wall A");
            // The material class is set on the common framing settings, but it is checked later on
            // the vertical studs info of the configuration read back.
            configuration.DefaultCommonFramingSettings.MaterialClass = 7;
            configuration.WindowOpeningsRanges.BearingWalls.Ranges.Add(new CobnfigurationFromToItem { From = 1, To = 3, IsPreassembled = true });
            configuration.Persist();

            FrameConfigurationInfo read = FrameConfigurationInfo.Deserialize(FileOf("Wall A"));

            Assert.Equal((configuration.GUID, "Wall A"), (read.GUID, read.ConfigurationName));
            Assert.Equal(7, read.DefaultVerticalStudsInfo.MaterialClass);
            // The file holds two ranges, not only the added one. A range from 0 that is not
            // preassembled comes before the added 1–3 range.
            Assert.Equal(new[] { (0d, false), (1d, true) }, read.WindowOpeningsRanges.BearingWalls.Ranges.Select(x => (x.From, x.IsPreassembled)));
            // Saving under "Wall B" writes a second file and leaves the "Wall A" file in place.
            read.Persist("Wall B");
            new FrameConfigurationInfo("Select Configuration").Persist();
            // The "Select Configuration" file saved just before must not appear in the
            // repository's list.
            Assert.Equal(new[] { "Wall A", "Wall B" }, WallPlusConfigRepository.GetConfigurationsRepository().Configurations
                .Select(x => x.Item.ConfigurationName).OrderBy(x => x));
            // Reading a file that does not exist returns null rather than throwing.
            Assert.Null(FrameConfigurationInfo.Deserialize(FileOf("Missing")));
        }

        [Fact]
        public void OnAFreshInstallTheWindowOpensOnANewConfigurationWhoseStudTypeRowOkSavesAsTheDefaultThatFramesW1()
        {
            var model = new Model();

            // No configuration is saved: the window's choice as the command makes it is a new one, and its stud rows,
            // as the wall framing tab builds them (the tab's DefaultFrameInfoWPF can't load without WPF), offer the
            // project's types.
            WallPlusConfigRepository repository = WallPlusConfigRepository.GetConfigurationsRepository();
            // Opening the window only builds a new configuration; the repository stays empty until
            // OK saves it.
            FrameConfigurationInfo opened = FramingConfigurationsCommand.OpenedConfiguration(repository);
            Assert.Empty(repository.Configurations);
            Assert.Equal("Default Configuration", opened.ConfigurationName);
            var types = new BeamTypesCahce();
            types.Fill(model.Doc, BuiltInCategory.OST_StructuralFraming);
            VerticalStudsFrameInfo studs = opened.DefaultVerticalStudsInfo;
            studs.CreateRuleParameters(model.Doc, "", "", types, null, opened.DefaultCommonFramingSettings.ConfigType);
            // The stud type row is found by the tab's group name followed by the beam type key.
            RuleParameterExtended type = studs.RuleParameters.FindParameter(studs.GroupName + BeamTypeRuleUtils.BeamTypeKey);
            RuleParameterExtended spacing = studs.RuleParameters.FindParameter("SPLM");
            Assert.Equal("400", spacing.ValueString);

            // OK: the stud type and spacing chosen are written back and the configuration is saved as the default.
            type.ValueString = type.KeyValues.Single(x => x.Value == "Stud: 45 x 145").Key;
            spacing.ValueString = "600";
            // The edited rows must be written back to the stud settings before the configuration
            // is saved, or the default would keep type and spacing 400.
            studs.UpdateFromRuleParameters(model.Doc);
            WallPlusConfigRepository.PersistAsDefault(opened, model.Doc);

            Assert.Equal(Result.Succeeded, FramingTests.Run(model, new FrameCommand(), "W1"));
            // Studs of that type every 600 mm; the plate rows name no type, so no plates are laid under and over them.
            var members = FramingTests.Members(model.Doc);
            // 622.5 is the 600 mm spacing plus 22.5. With the default 400 spacing the stud would
            // sit at 422.5, which the next check rules out.
            Assert.Contains("622.5,0 622.5,2700", members);
            Assert.DoesNotContain(members, x => x.StartsWith("422.5,") || x.EndsWith(",22.5"));
        }

        [Fact]
        public void SaveAsRenameAndDeleteInTheConfigurationWindowChangeTheRepositoryFrameReadsAndTakeTheOpeningAndDetailsConfigurations()
        {
            var model = new Model();
            new FrameConfigurationInfo("Wall A").Persist();
            // The example's default "Stud 45 x 145", with its window configuration's header edited to two members and a
            // details configuration of its name.
            FramingTests.SaveStudConfiguration(model.Doc);
            FrameConfigurationInfo chosen = FramingConfigurationsCommand.OpenedConfiguration(WallPlusConfigRepository.GetConfigurationsRepository());
            // Marking the opened configuration as predefined lets the test show that Save As
            // clears the flag on the copy.
            chosen.IsPedefinedConfig = true;
            // Builds the window configuration data for non-bearing walls with no join type, from
            // whichever framing configuration is passed.
            FrameConfigurationData Windows(FrameConfigurationInfo framing) =>
                OpeningConfigurationsCommand.ConfigurationData(framing, WallOpeningType.Window, OpeningOpeningJoinType.Invalid, BearingType.NonBearing);
            string window = OpeningConfigurationsCommand.OpenedConfiguration(Windows(chosen));
            int HeaderCount(FrameConfigurationInfo framing) =>
                FrameInfoOpeningConfig.Get(Windows(framing), window).CustommHeaderType.Definition.Items.Single().JoinItemDefinition.Count;
            FrameInfoOpeningConfig opening = FrameInfoOpeningConfig.Get(Windows(chosen), window);
            // The header is edited to two members and saved under the same window configuration
            // name. Later header counts of 2 therefore show which configurations carry this edit.
            opening.CustommHeaderType.Definition.Items.Single().JoinItemDefinition.Count = 2;
            opening.Persist(Windows(chosen), window);
            var details = new FrameDetailsConfiguration { ConfigurationName = "Stud 45 x 145" };
            FrameDetailsConfigurationRepository.Persist(details);
            // Reads the names from the cached repository each time it is called, so every check
            // sees the state after the last command.
            string[] Names() => WallPlusConfigRepository.GetCachedConfigurationsRepository(true).Configurations.Select(x => x.Item.ConfigurationName).ToArray();

            // Save As: a copy under the new name, with a new GUID, not predefined, and its own window and details
            // configurations.
            FrameConfigurationInfo copy = FramingConfigurationsCommand.SaveAs(chosen, "Wall C");
            Assert.Equal(new[] { "Steel Studs", "Stud 45 x 145", "Wall A", "Wall C" }, Names());
            // The copy's file has a GUID different from the original's.
            Assert.NotEqual(chosen.GUID, FrameConfigurationInfo.Deserialize(FileOf("Wall C")).GUID);
            Assert.False(copy.IsPedefinedConfig);
            // A name that can't be a file name fails the rename, and the configuration's file stays.
            Assert.ThrowsAny<Exception>(() => FramingConfigurationsCommand.Rename(copy.CloneXML(), "Wall/E"));
            Assert.True(File.Exists(FileOf("Wall C")));

            // Rename: the default's file and name change, and it stays the default; its window and details
            // configurations go along, the copy keeps its own.
            FramingConfigurationsCommand.Rename(chosen, "Wall D");
            Assert.Equal(new[] { "Steel Studs", "Wall A", "Wall C", "Wall D" }, Names());
            Assert.Equal(chosen.GUID, (DefaultConfigurationName.GetCurrentConfig() as FrameConfigurationInfo)?.GUID);
            // The folder under the original name is gone after the rename: the per-configuration
            // data moved with the new name.
            Assert.False(Directory.Exists(Path.Combine(ConfigurationRepositoryPathUtils.GetPathToFramingConfigurations(), "Stud 45 x 145")));
            // Both give 2: the renamed configuration kept its window configuration, and the copy
            // has its own copy of the edited header.
            Assert.Equal((2, 2), (HeaderCount(chosen), HeaderCount(copy)));
            Assert.Equal(new[] { "Wall C", "Wall D" }, FrameDetailsConfigurationRepository.GetRepository().Configurations.Select(x => x.ConfigurationName));
            // The renamed configuration still opens the details configuration saved earlier, while
            // the copy opens a different one.
            Assert.Equal(details.GUID, FrameDetailsConfigurationCommand.OpenedConfiguration(chosen).GUID);
            Assert.NotEqual(details.GUID, FrameDetailsConfigurationCommand.OpenedConfiguration(copy).GUID);
            // Frame frames W1's header with the renamed configuration's window configuration: two members over the window.
            Assert.Equal(Result.Succeeded, FramingTests.Run(model, new FrameCommand(), "W1"));
            // Two header members span 1400 to 2600 at heights 2122.5 and 2167.5, 45 apart,
            // matching the count of two set above.
            Assert.Equal(new[] { "1400,2122.5 2600,2122.5", "1400,2167.5 2600,2167.5" },
                FramingTests.Members(model.Doc).Where(x => x.StartsWith("1400,2")).OrderBy(x => x));

            FramingConfigurationsCommand.Delete(chosen);

            Assert.Equal(new[] { "Steel Studs", "Wall A", "Wall C" }, Names());
            // After the default is deleted, the current default is no longer a framing
            // configuration.
            Assert.IsNotType<FrameConfigurationInfo>(DefaultConfigurationName.GetCurrentConfig());
        }

        [Fact]
        public void OpeningConfigurationIsPickedByCategoryAndTheWidthRangeItFallsIn()
        {
            // Dispose restores this switch after the test.
            GLOBAL_SETTINGS.CONF = true;
            var configuration = new FrameConfigurationInfo("Wall A");
            configuration.Persist();
            // Both opening configurations are saved under this wood, bearing-wall data, which is
            // also passed to the lookup.
            var data = new FrameConfigurationData(configuration.GUID, "Wall A", ConfigurationType.Wood, BearingType.Bearing);
            var narrow = new FrameInfoOpeningConfig { ConfigurationName = "Narrow" };
            var wide = new FrameInfoOpeningConfig { ConfigurationName = "Wide" };
            narrow.Persist(data);
            wide.Persist(data);
            var ranges = configuration.WindowOpeningsRanges.BearingWalls.Ranges;
            ranges.Clear();
            // Three ranges: 0–1 names Narrow, 1–3 names Wide and is preassembled, and 3–9 names no
            // configuration.
            ranges.Add(new CobnfigurationFromToItem { From = 0, To = 1, ConfigurationGUID = new ConfigurationNameAndGuid { GUID = narrow.GUID } });
            ranges.Add(new CobnfigurationFromToItem { From = 1, To = 3, ConfigurationGUID = new ConfigurationNameAndGuid { GUID = wide.GUID }, IsPreassembled = true });
            ranges.Add(new CobnfigurationFromToItem { From = 3, To = 9 });

            string Picked(BuiltInCategory category, double width) =>
                (configuration.GetDefaultOpeningFramingSettings(data, (int)category, width) as FrameInfoOpeningConfig)?.ConfigurationName;

            // Width 1 lies on the bound that the first two ranges share, and the test expects Wide
            // for it. Width 0.5 gives Narrow, and widths 2 and 5 also give Wide.
            Assert.Equal(new[] { "Narrow", "Wide", "Wide", "Wide" }, new[] { 0.5, 1, 2, 5 }.Select(w => Picked(BuiltInCategory.OST_Windows, w)));
            // The preassembled flag of the matching range is carried onto the returned settings.
            Assert.True(configuration.GetDefaultOpeningFramingSettings(data, (int)BuiltInCategory.OST_Windows, 2).IsPreassembled);
            // Door ranges name no configuration: the default opening framing is used.
            Assert.Null(Picked(BuiltInCategory.OST_Doors, 2));
            // The door lookup leaves the data object's opening type set to Door; the call changes
            // the data passed in.
            Assert.Equal(WallOpeningType.Door, data.OpeningType);
        }

        [Fact]
        public void BraceAngleRowShowsDegreesAndAnEditedAngleIsReadBack()
        {
            var doc = new Document();
            // π/4 radians is 45°, the value the row should display.
            var brace = new BracingInfo { MinimumAngle = Math.PI / 4 };
            var tab = new BracingInfoVM(brace, null, ConfigurationType.Wood, false);
            tab.CreateRuleParameters(doc, "", null, ConfigurationType.Wood);
            RuleParameterExtended row = tab.RuleParameters.FindParameter("ruleMinimumAngle");

            Assert.Equal("45°", row.ValueString);
            row.ValueString = "30°";
            tab.UpdateFromRuleParameters(doc);
            // "30°" entered in the row is read back as π/6 radians, compared to 9 decimal places.
            Assert.Equal(Math.PI / 6, brace.MinimumAngle, 9);
        }

        [Fact]
        public void TurningOnLinkToWallOrBuildInPlaceOfAVJoinTurnsTheOtherOff()
        {
            var vJoin = new VJoinInfoWPF(WallJoinType.V, new TypesFilter(), false);
            vJoin.CreateRuleParameters(new FrameConfigurationInfo("P"), new Document(), new BeamTypesCahce(), ConfigurationType.Wood);
            // The side stud offset group holds its own rows as a collection in its ValueObject, so
            // the two switches are looked up inside it.
            var rows = (ObservableCollectionEx<RuleParameterExtended>)vJoin.RuleParameters.FindParameter("sideStudOffsetParametersGroup").ValueObject;
            RuleParameterExtended linkToWall = rows.FindParameter("VVlinkToWallruleLinkToWall");
            RuleParameterExtended buildInPlace = rows.FindParameter("VVlinkToWallruleBuildInPlace");

            buildInPlace.ValueString = "True";
            // Turning on link to wall while build in place is on switches build in place off. The
            // next two lines check the opposite direction.
            linkToWall.ValueString = "True";
            Assert.Equal("False", buildInPlace.ValueString);
            buildInPlace.ValueString = "True";
            Assert.Equal("False", linkToWall.ValueString);
        }
    }
}
