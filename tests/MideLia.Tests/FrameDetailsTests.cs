using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MideLia.Revit.FramingExtensions4D.Classes.Commands;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.WPFStyles.ObservableCollections;
using Xunit;

namespace MideLia.Tests
{
    /// <summary>Job 8: the frame details configuration window, whose details Frame places.</summary>
    public class FrameDetailsTests : OwnSettingsFolderTests
    {
        private const double Mm = 1 / 304.8;

        [Fact]
        public void DetailsOnPlatesSavedInTheDetailsWindowArePlacedByFrameAlongThePlates()
        {
            var model = new Model();
            FramingTests.SaveStudConfiguration(model.Doc);
            FamilySymbol detail;
            using (var t = new Transaction(model.Doc, "Load Family"))
            {
                // A detail type of the project: details are generic models.
                t.Start();
                model.Doc.LoadFamilySymbol("Plate Detail.rfa", "20", out detail);
                detail.Family.FamilyCategory = Category.GetCategory(model.Doc, BuiltInCategory.OST_GenericModel);
                t.Commit();
            }

            // The window opens on the details configuration named as the configuration Frame uses; its plates tab as
            // DefaultFrameInfoWPF builds it (which can't load without WPF), with the detail type chosen in its type row.
            FrameDetailsConfiguration details = FrameDetailsConfigurationCommand.OpenedConfiguration((FrameConfigurationInfo)DefaultConfigurationName.GetCurrentConfig());
            Assert.Equal("Stud 45 x 145", details.ConfigurationName);
            var plates = new DetailsOnPlateVmManager();
            plates.Add(new VerticalHolesElementVM(details.DetailsOnPlates, ConfigurationType.Wood, true, false, "Details", null));
            plates.CreateRuleParameters(model.Doc, "", DefaultSettingsUtilities.InitMaterialClassTypes(model.Doc, true, false), ConfigurationType.Wood);
            ObservableCollectionEx<RuleParameterExtended> rows = plates.ViewModels[0].RuleParameters;
            RuleParameterExtended type = rows.FindParameter(details.DetailsOnPlates.GroupName + BeamTypeRuleUtils.BeamTypeKey);
            Assert.Contains(type.KeyValues, x => x.Key == detail.UniqueId);
            type.ValueString = detail.UniqueId;
            // OK: the tabs are written back (DefaultFrameInfoWPF.UpdateDetails) and the configuration is saved.
            plates.UpdateFromRuleParameters(model.Doc);
            FrameDetailsConfigurationRepository.Persist(details);

            Assert.Equal(Result.Succeeded, FramingTests.Run(model, new FrameCommand(), "W1"));

            // One detail along each plate.
            List<string> placed = new FilteredElementCollector(model.Doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
                .Where(x => x.Symbol.Id == detail.Id)
                .Select(x => ((LocationCurve)x.Location).Curve)
                .Select(c => string.Join(" ", new[] { c.GetEndPoint(0), c.GetEndPoint(1) }.OrderBy(p => p.X)
                    .Select(p => $"{Math.Round(p.X / Mm, 1)},{Math.Round(p.Z / Mm, 1)}")))
                .OrderBy(x => x).ToList();
            Assert.Equal(new[] { "0,22.5 6000,22.5", "0,2677.5 6000,2677.5" }, placed);
        }
    }
}
