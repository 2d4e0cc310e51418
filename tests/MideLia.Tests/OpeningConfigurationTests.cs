using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.FramingExtensions4D.Classes.Commands;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using MideLia.Revit.FramingExtensions4D.Forms;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using Xunit;
using ConfigurationType = MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType;

namespace MideLia.Tests
{
    /// <summary>Job 8: the opening configuration window's tab, its write-back and save, and Frame framing with it.</summary>
    public class OpeningConfigurationTests : OwnSettingsFolderTests
    {
        [Fact]
        public void AnEditedBottomCrippleSpacingRowOfTheWindowConfigurationTabOkWritesBackSavesAndFramesW1sCripples()
        {
            var model = new Model();
            FramingTests.SaveStudConfiguration(model.Doc);

            // The window's list as its manager (FrameInfoOpeningConfigManager, which can't load here: WPF) reads it for
            // the command's choice (windows of non-bearing walls of the framing configuration Frame uses), opened on the
            // configuration Frame takes, and its tab as DefaultFrameInfoWPF builds it.
            FrameConfigurationData data = OpeningConfigurationsCommand.ConfigurationData(DefaultConfigurationName.GetCurrentConfig(),
                WallOpeningType.Window, OpeningOpeningJoinType.Invalid, BearingType.NonBearing);
            var types = new BeamTypesCahce();
            types.Fill(model.Doc, BuiltInCategory.OST_StructuralFraming);
            FrameInfoOpeningConfig opened = new FrameInfoOpeningConfigRepository<FrameInfoOpeningConfig>(FrameInfoOpeningConfig.GetPath(data),
                    StructuralMaterialType.Wood, types, data.OpeningType).GetConfigBaseInfo(false)
                .Single(x => x.ConfigurationName == OpeningConfigurationsCommand.OpenedConfiguration(data));
            var tab = new OpeningVmsManager(opened, model.Doc, types, ConfigurationType.Wood, StructuralMaterialType.Wood, new TypesFilter(), true);

            // OK: the spacing of the cripples under the sill set to 300 in the tab's common opening group, written back
            // as PersistDefaultSettingsOpening does (PersistOpeningFromModifyOpeningConfigs) and saved under its name.
            tab.OpeningCommonOp.RuleParameters.FindParameter("BottomCrippleStudCount_Rule").ValueString = "300";
            tab.UpdateFromRuleParameters(opened, model.Doc);
            opened.UpdateFromRuleParameters(model.Doc);
            opened.Persist(data, opened.ConfigurationName);

            Assert.Equal(300, FrameInfoOpeningConfig.Get(data, opened.ConfigurationName).BottomCrippleStudSpacing * 304.8, 6);
            Assert.Equal(Result.Succeeded, FramingTests.Run(model, new FrameCommand(), "W1"));
            // Under the sill, between the trimmers (1400 to 2600): 1200 / 300 = 4 bays, so three cripples 300 apart,
            // centred on 2000 (the spacing saved before, 609.6, gave one, at 2000), besides the bottom trimmers at the sill's ends.
            Assert.Equal(new[] { "1422.5,45 1422.5,855", "1700,45 1700,855", "2000,45 2000,855", "2300,45 2300,855", "2577.5,45 2577.5,855" },
                FramingTests.Members(model.Doc).Where(x => x.EndsWith(",855")).OrderBy(x => x));
        }

        [Fact]
        public void KindWithNoneSavedOpensOnANewConfigurationOkSavesWhereFrameReadsItAndSaveAsRenameDeleteWorkOnItsFiles()
        {
            var model = new Model();
            FramingTests.SaveStudConfiguration(model.Doc);
            FrameConfigurationData data = OpeningConfigurationsCommand.ConfigurationData(DefaultConfigurationName.GetCurrentConfig(),
                WallOpeningType.Door, OpeningOpeningJoinType.Invalid, BearingType.Bearing);
            // The manager's repository of the kind (doors of bearing walls): none saved.
            var repository = new FrameInfoOpeningConfigRepository<FrameInfoOpeningConfig>(FrameInfoOpeningConfig.GetPath(data),
                StructuralMaterialType.Wood, new BeamTypesCahce(), data.OpeningType);
            string[] Files() => System.IO.Directory.GetFiles(repository.Path).Select(System.IO.Path.GetFileName).OrderBy(x => x).ToArray();
            Assert.Empty(repository.GetConfigBaseInfo(false));

            // The window opens on a new door configuration named as Frame looks it up; OK saves it (btSave_Click) where
            // Frame reads it.
            FrameInfoOpeningConfig opened = OpeningConfigurationsCommand.NewConfiguration(data);
            Assert.Equal("M_Door Bearing Framing", opened.ConfigurationName);
            opened.Persist(data, opened.ConfigurationName);
            Assert.Equal(opened.GUID, (DefaultConfigurationName.GetCurrentConfig()
                .GetDefaultOpeningFramingSettings(data, (int)BuiltInCategory.OST_Doors, 900 / 304.8) as FrameInfoOpeningConfig)?.GUID);
            FrameInfoOpeningConfig saved = repository.GetConfigBaseInfo(true).Single();

            // Save As: a copy under its own name and GUID.
            FrameInfoOpeningConfig copy = OpeningConfigurationsCommand.SaveAs(data, saved, "Wide doors");
            Assert.Equal(new[] { "M_Door Bearing Framing", "Wide doors" }, repository.GetConfigBaseInfo(true).Select(x => x.ConfigurationName));
            Assert.Equal(copy.GUID, repository.GetConfigBaseInfo(false)[1].GUID);
            Assert.NotEqual(saved.GUID, copy.GUID);

            // Rename: the copy's file gives way to one of the new name.
            OpeningConfigurationsCommand.Rename(data, repository, repository.GetConfigBaseInfo(false)[1], "Narrow doors");
            Assert.Equal(new[] { "M_Door Bearing Framing.xml", "Narrow doors.xml" }, Files());
            Assert.Equal(new[] { "M_Door Bearing Framing", "Narrow doors" }, repository.GetConfigBaseInfo(true).Select(x => x.ConfigurationName));

            // Delete: its file goes.
            OpeningConfigurationsCommand.Delete(repository, repository.GetConfigBaseInfo(false)[1]);
            Assert.Equal(new[] { "M_Door Bearing Framing.xml" }, Files());
        }
    }
}
