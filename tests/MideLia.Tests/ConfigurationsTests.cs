/*
 * Checks how configurations behind the configuration windows are saved, read back, validated and
 * placed on disk. Each test builds its objects, persists them through their repository or their
 * own Persist method, and then reads them back or asks for their path. Expected paths are built
 * from ConfigurationRepositoryPathUtils and ApplicationData rather than fixed strings, so the
 * assertions follow wherever those utilities place the settings folders. Some tests write shared
 * static state first, such as GLOBAL_SETTINGS.DocumentStatic or the static
 * FramingMissingTypesErrorLoger.LogItems, and assert against it afterwards.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB.Structure;
using MideLia.Revit.FramingExtensions4D;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Forms;
using MideLia.Revit.FramingExtensions4D.Forms.FramingMissingTypes;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using MideLia.Revit.FramingExtensions4D.Frame.Layers;
using MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using MideLia.Utilities.AppDomainUtils;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using Xunit;
using ConfigurationType = MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType;

namespace MideLia.Tests
{
    /// <summary>
    /// Jobs 8-12: the configuration files behind the configuration windows (framing, openings,
    /// sheathing and parts, custom joined studs, Smart Assemblies) and where they are kept.
    /// </summary>
    public class ConfigurationsTests : OwnSettingsFolderTests
    {
        /// <summary>
        /// Configurations saved by FramingTests.SaveStudConfiguration, and one whose type infos all
        /// name the Stud family's "45 x 145" type, pass IsAllTypesValid and log nothing. A
        /// configuration left at its constructor defaults fails and logs a row carrying its GUID.
        /// </summary>
        [Fact]
        public void TheExamplesConfigurationsAndOneNamingTheProjectsTypeAreValidAndOneNamingNoneReportsItsTypes()
        {
            var model = new Model();
            // The cache is filled with the document's structural framing types and passed as both
            // type arguments of every IsAllTypesValid call below.
            var types = new BeamTypesCahce();
            types.Fill(model.Doc, Autodesk.Revit.DB.BuiltInCategory.OST_StructuralFraming);
            var named = new FrameConfigurationInfo("Named");
            // The vertical studs' info is never set in the loop, yet the assertion on
            // DefaultVerticalStudsInfo expects "45 x 145", so with this flag on, the vertical
            // studs come out with the common type.
            named.DefaultCommonFramingSettings.UseForAllFramingElements = true;
            // The five infos have different types, so they are cast to their shared base
            // CommonTypeInfoBase to be named in one loop.
            foreach (CommonTypeInfoBase info in new[]
                     {
                         named.DefaultCommonFramingSettings, named.DefaultCommonFramingSettings.HorizontalPlatesTypeInfo,
                         named.DefaultBracingInfo, named.DefaultCornerBracingInfo, named.DefaultBracingGroupSettings
                     })
            {
                info.TypeFamilyName = "Stud";
                info.TypeName = "45 x 145";
            }
            // Nothing is named on this one, so it is the case that must fail validation.
            var unnamed = new FrameConfigurationInfo("Unnamed");
            FramingTests.SaveStudConfiguration(model.Doc);
            // Item unwraps each repository entry to the FrameConfigurationInfo that was saved.
            var saved = WallPlusConfigRepository.GetConfigurationsRepository().Configurations.Select(x => x.Item).ToList();

            // The example's configurations (timber and steel) open with no missing-types report rows.
            Assert.Equal(2, saved.Count);
            Assert.All(saved, x => Assert.True(x.IsAllTypesValid(model.Doc, types, types)));
            // LogItems is static and collects rows from every validation call, so each check
            // filters it by the configuration's GUID rather than counting rows.
            Assert.DoesNotContain(FramingMissingTypesErrorLoger.LogItems, x => saved.Any(c => c.GUID == x.FramingUid));
            Assert.True(named.IsAllTypesValid(model.Doc, types, types));
            Assert.Equal("45 x 145", named.DefaultVerticalStudsInfo.TypeName);
            Assert.DoesNotContain(FramingMissingTypesErrorLoger.LogItems, x => x.FramingUid == named.GUID);
            // This configuration is validated last, and its missing-types row is found by its GUID
            // among any rows left by earlier calls.
            Assert.False(unnamed.IsAllTypesValid(model.Doc, types, types));
            Assert.Contains(FramingMissingTypesErrorLoger.LogItems, x => x.FramingUid == unnamed.GUID);
        }

        /// <summary>
        /// With the framing configuration "Wall A" and BearingType.NonBearing, the opening's folder
        /// is the framing configurations folder, then "Wall A", then "Non-bearing Walls".
        /// </summary>
        [Fact]
        public void OpeningConfigurationsLiveInTheFolderOfTheirFramingConfigurationAndBearingType()
        {
            var data = new FrameConfigurationData("", "Wall A", ConfigurationType.Wood, BearingType.NonBearing);
            var opening = new MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.FrameInfoOpeningConfig { ConfigurationName = "Window 1" };

            // Persist returns a configuration whose name matches the one that was saved.
            Assert.Equal("Window 1", opening.Persist(data, "", true).ConfigurationName);
            Assert.Equal(Path.Combine(ConfigurationRepositoryPathUtils.GetPathToFramingConfigurations(), "Wall A", "Non-bearing Walls"),
                MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.FrameInfoOpeningConfig.GetPath(data));
        }

        /// <summary>
        /// Two joined-opening configurations of different join types are saved under the same
        /// framing data. The repository, built from data whose openingToOpeningJoinType is
        /// DoorToWindow, lists only the DoorToWindow one, "Door".
        /// </summary>
        [Fact]
        public void JoinedOpeningRepositoryKeepsOnlyTheConfigurationsOfItsJoinType()
        {
            var data = new FrameConfigurationData("", "Wall A", ConfigurationType.Wood, BearingType.Bearing,
                openingToOpeningJoinType: OpeningOpeningJoinType.DoorToWindow);
            new JoinedOpeningConfig { ConfigurationName = "Windows", JoinType = OpeningOpeningJoinType.WindowToWindow }.Persist(data);
            new JoinedOpeningConfig { ConfigurationName = "Door", JoinType = OpeningOpeningJoinType.DoorToWindow }.Persist(data);

            // An unfilled BeamTypesCahce is enough here, because only the configuration names are
            // checked.
            var repository = JoinedOpeningConfigRepository<JoinedOpeningConfig>.GetRepository(data, StructuralMaterialType.Wood, new BeamTypesCahce());

            Assert.Equal(new[] { "Door" }, repository.Configurations.Select(x => x.Item.ConfigurationName));
        }

        [Fact]
        public void LayerGetsTheSheathingOrThePartConfigurationByItsLayerType()
        {
            // The repository's lookups need a document in this static field, and being static it
            // stays set for later code in the same process.
            GLOBAL_SETTINGS.DocumentStatic = new Model().Doc;
            var repository = new PartOrSheathingConfigurationVirtualRepository();
            // The name is stale: the configuration is found by its GUID.
            var layer = new HostObjectLayerConfigVM
            {
                FramingLayerType = FrameLayerType.Sheeting,
                SheathingConfigurationGUID = "6EA1B26B-37FE-482B-B1E6-39F32D67C063",
                SheathingConfigurationName = "Renamed"
            };

            // The same layer view model is queried twice with only its layer type changed.
            // Sheeting fills SheathingConfiguration and Paneling fills PanelingConfiguration, and
            // each result leaves the other slot null.
            PartOrSheathingConfiguration sheathing = repository.GetConfiguration(layer);
            layer.FramingLayerType = FrameLayerType.Paneling;
            PartOrSheathingConfiguration part = repository.GetConfiguration(layer);

            Assert.Equal("Default Configuration", sheathing.SheathingConfiguration.ConfigurationName);
            Assert.Null(sheathing.PanelingConfiguration);
            Assert.Equal("Default Configuration", part.PanelingConfiguration.ConfigurationName);
            Assert.Null(part.SheathingConfiguration);
            // A null layer gives a null result instead of an exception.
            Assert.Null(repository.GetConfiguration(null));
        }

        /// <summary>
        /// Asking twice for the L-join repository still leaves exactly one configuration, so the
        /// default is added only while the repository is empty, not on every call.
        /// </summary>
        [Fact]
        public void EmptyCustomJoinRepositoryGetsItsDefaultOnce()
        {
            var identity = new CustomJoinTypeIdentity(WallJoinType.L, false);

            CustomJoinVmRepository.GetCustomJoinRepository(identity);
            CustomJoinVmRepository repository = CustomJoinVmRepository.GetCustomJoinRepository(identity);

            CustomJoinVm configuration = repository.Configurations.Single().Item;
            Assert.Equal("Default Configuration", configuration.ConfigurationName);
            // The default holds two items, and only the second is rotated 90 degrees.
            Assert.Equal(new[] { false, true }, configuration.Items.Select(x => x.Rotate90));
            // The folder is the application data tool folder, then "CustomFramingJoins", then the
            // join type name "L", then CONF_PREFIX.
            Assert.Equal(Path.Combine(ApplicationData.GetApplicationDataAndToolFolder(), "CustomFramingJoins", "L", GLOBAL_PARAMETERS.CONF_PREFIX),
                repository.GetPath());
        }

        [Fact]
        public void ACustomJoinEditedAndSavedInItsWindowIsOfferedToTheFramingsHeaderJoin()
        {
            // The window's repository and tab (its manager can't load here: WPF); OK saves.
            var model = new Model();
            // The identity is for header studs drawn left to right at standard openings. The wood
            // flag comes from GLOBAL_STATE.IsWoodTool, so the repository and the join built below
            // use the same tool.
            CustomJoinVmRepository repository = CustomJoinVmRepository.GetCustomJoinRepository(new CustomJoinTypeIdentity(StudType.HeaderStud,
                CustomJoinDrawDirection.LeftToRight, GLOBAL_STATE.IsWoodTool(), FrameOpeningType.StandardOpening, false));
            // The first tab of the first tree node exposes the configuration as Data, and this
            // edited object is what gets persisted.
            var edited = (CustomJoinVm)new CustomJoinVmTreeWindowVM(repository.Configurations[0].Item).TreeNodes[0].TabsProvider[0].Data;
            edited.Items[0].Count = 3;
            repository.Persist(edited);

            // CreateCustomJoinRuleParameters fills header.UiData.AllAvailableConfigurations from
            // the saved custom joins of the same header-stud kind.
            var header = new CustomConnectionBase();
            new CustomJoinVmBase(header, GLOBAL_STATE.IsWoodTool(), StudType.HeaderStud, false, new TypesFilter(), model.Doc, true)
                .CreateCustomJoinRuleParameters(new BeamTypesCahce(), ConfigurationType.Wood, StructuralMaterialType.Wood);

            // Single by GUID means the saved configuration is offered exactly once, and its item
            // count of 3 reaches the join item definition.
            CustomConnectionBaseBase offered = header.UiData.AllAvailableConfigurations.Single(x => x.GUID == edited.GUID);
            Assert.Equal(3, offered.Items[0].JoinItemDefinition.Count);
        }

        [Fact]
        public void CustomJoinFilesOfTheOldCommonFolderMoveToTheMetricAndImperialFolders()
        {
            // The old common folder sits directly under CustomFramingJoins with no unit subfolder,
            // which is what the path lookup moves files out of.
            string old = Path.Combine(ConfigurationRepositoryPathUtils.GetFramingToolsMainToolFolder(), "CustomFramingJoins", "T");
            Directory.CreateDirectory(old);
            File.WriteAllText(Path.Combine(old, "old.xml"), "<x />");

            // The returned path is not used. The call is made for its side effect of copying the
            // old file into both "Metric" and "Imperial" and removing it from the old folder.
            CustomJoinVmRepository.GetPathToConfigs(new CustomJoinTypeIdentity(WallJoinType.T, false));

            Assert.False(File.Exists(Path.Combine(old, "old.xml")));
            Assert.True(File.Exists(Path.Combine(old, "Metric", "old.xml")));
            Assert.True(File.Exists(Path.Combine(old, "Imperial", "old.xml")));
        }

        [Fact]
        public void FramingTypesAreListedWithTheirEditableParametersAndAnEditIsWritten()
        {
            var model = new Model();
            // The browser is restricted to structural framing, and GetAllCategories fills Elements
            // with the document's framing types.
            var types = new MideLia.Revit.Extentions.UValue.ElementBrowserInh.SelectCategoryInh(model.UiApp, null)
            {
                PredefinedCategory = Autodesk.Revit.DB.BuiltInCategory.OST_StructuralFraming
            };
            types.GetAllCategories();
            var infos = types.Elements.Select(x => new MideLia.ElementExtentions.ElementInfoCS(x, true)).ToList();
            var controller = new MideLia.Revit.Extentions.UValue.UValueElementInfoControlerTruss("columns.xml");
            // The saved list holds "Width" and "Gone". GetColumns returns "Width" first, drops
            // "Gone" because no type has it, and then lists the remaining parameters sorted
            // without regard to case ("b", "bf", "Comments", "h", "Height", "Mark", "tf").
            controller.SaveColumns(new System.Collections.Generic.List<string> { "Width", "Gone" });

            Assert.Equal(new[] { "45 x 145", "C-Stud", "U-Track" }, infos.Select(x => x.Element.Name));
            Assert.Equal(new[] { "Width", "b", "bf", "Comments", "h", "Height", "Mark", "tf" }, controller.GetColumns(infos));
            // SetValue returns true and writes the parameter on the element. For a parameter the
            // type lacks, such as "Missing", it returns false.
            Assert.True(controller.SetValue(infos[0], "Mark", "S1"));
            Assert.Equal("S1", infos[0].Element.LookupParameter("Mark").AsString());
            Assert.False(controller.SetValue(infos[0], "Missing", "1"));
        }

        [Fact]
        public void SmartAssembliesOkSavesTheSettingChangedInATab()
        {
            // The window's repository and tab (its manager can't load here: WPF); OK saves.
            var settings = new SmartAssembliesSettingsVM { ConfigurationName = "Assemblies" };
            // Only `settings` is persisted, yet it carries the change made through the tab, so the
            // tab's Data shares its rebar settings with the object the tree was built from.
            var rules = new SmartAssembliesTreeWindowVM(settings).TreeNodes.SelectMany(x => x.TabsProvider).OfType<RebarDimRulesTabProvider>().Single();
            ((SmartAssembliesSettingsVM)rules.Data).RebarSettings.CommonDimensioningInView.UseMaxDistance = true;
            new SmartAssembliesSettingsRepository().Persist(settings);

            // A new repository instance reads the configuration back from storage by its name.
            SmartAssembliesSettingsVM read = new SmartAssembliesSettingsRepository().GetConfiguration("Assemblies");
            Assert.True(read.RebarSettings.CommonDimensioningInView.UseMaxDistance);
        }

        [Fact]
        public void ConfigurationFolderChoiceIsKeptAndTheFirstCheckedExistingFolderIsUsed()
        {
            string folder = ConfigurationRepositoryPathUtils.GetPathToCommonToolFolder();
            // The main path points to a folder that doesn't exist, and the second shared slot is
            // checked and points to the existing common tool folder. GetPath then returns that
            // shared folder, not the missing one.
            var paths = new ConfigurationPathConfig(Path.Combine(folder, "gone"))
            {
                Shared2 = true,
                SharedPath2 = folder
            };
            // The choice is written to a "settings" file in the common tool folder, and
            // GetSettings reads that same file back.
            paths.Persist(Path.Combine(folder, "settings"));

            ConfigurationPathConfig read = ConfigurationPathConfig.GetSettings(false, "", Path.Combine(folder, "settings"));

            Assert.Equal(folder, read.GetPath());
            // Once every choice is unchecked, GetPath has no folder to return and gives null.
            read.SetAllPathToFalse();
            Assert.Null(read.GetPath());
            // A settings file that was never written gives null rather than a default object.
            Assert.Null(ConfigurationPathConfig.GetSettings(false, "", Path.Combine(folder, "none")));
        }
    }
}
