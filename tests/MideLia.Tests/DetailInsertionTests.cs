/*
 * Exercises Smart Details on a line-based detail family. One test binds shared parameters on
 * detail components and walls, then drives LineDetailInsertion by hand inside a transaction: it
 * places the detail, applies a rule, flips it and checks the parameters written on the detail and
 * its host. The other test saves a configuration edited through the tree window view model and
 * runs SmartDetailsCommand on a detail placed along W1. Bind is the helper that creates and binds
 * each shared parameter.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MideLia.Revit.FramingExtensions4D.Classes.Commands;
using MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.Repository;
using MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.VM;
using MideLia.ElementUtils;
using MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using MideLia.Revit.InsertExtensions.Insertion;
using MideLia.Revit.InsertExtensions.Model.Base;
using MideLia.Utilities.AppDomainUtils;
using Location = MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;
using Xunit;

namespace MideLia.Tests
{
    /// <summary>Job 13: Smart Details, a placed line-based detail finished on its host.</summary>
    public class DetailInsertionTests : OwnSettingsFolderTests
    {
        /// <summary>
        /// Creates a shared parameter named `name` in `group` and binds it as an instance parameter
        /// to every listed category under `parameterGroup`.
        /// </summary>
        private static void Bind(Document doc, DefinitionGroup group, string name, ParameterType type, BuiltInParameterGroup parameterGroup,
            params BuiltInCategory[] categories)
        {
            var set = new CategorySet();
            foreach (BuiltInCategory category in categories)
            {
                set.Insert(Category.GetCategory(doc, category));
            }
            var definition = group.Definitions.Create(new ExternalDefinitionCreationOptions(name, type));
            doc.ParameterBindings.Insert(definition, new InstanceBinding(set), parameterGroup);
        }

        [Fact]
        public void LineDetailInsertionSetsTheRuleParametersAndFlipsOnTheDetailAndWritesItsHostValues()
        {
            var model = new Model();
            Document doc = model.Doc;
            var wall = (Wall)model.Named["W1"];
            // A GUID in the file name gives each run its own shared parameter file in the temp
            // folder.
            model.App.SharedParametersFilename = Path.Combine(Path.GetTempPath(), "sd008-" + Guid.NewGuid() + ".txt");
            DefinitionGroup group = model.App.OpenSharedParameterFile().Groups.Create("Smart Details");
            // One Yes/No parameter is bound per Location value, and the insertion sets these flags
            // on the detail to mark where it sits on its host.
            foreach (Location location in Enum.GetValues(typeof(Location)))
            {
                Bind(doc, group, location.ToString(), ParameterType.YesNo, BuiltInParameterGroup.PG_TEXT, BuiltInCategory.OST_DetailComponents);
            }
            Bind(doc, group, "Start Offset", ParameterType.Length, BuiltInParameterGroup.PG_TEXT, BuiltInCategory.OST_DetailComponents);
            Bind(doc, group, "End Offset", ParameterType.Length, BuiltInParameterGroup.PG_TEXT, BuiltInCategory.OST_DetailComponents);
            Bind(doc, group, "Rotate", ParameterType.Angle, BuiltInParameterGroup.PG_TEXT, BuiltInCategory.OST_DetailComponents);
            // The detail's "#Host#Gap" is expected to arrive on the wall as "BottomGap" (0.05 in
            // the assertions below), with the rule's location being Bottom.
            Bind(doc, group, "#Host#Gap", ParameterType.Length, BuiltInParameterGroup.PG_TEXT, BuiltInCategory.OST_DetailComponents);
            Bind(doc, group, "BottomGap", ParameterType.Length, BuiltInParameterGroup.PG_TEXT, BuiltInCategory.OST_Walls);
            // FrameLayer is bound to both walls and details, because the wall's value "Structure"
            // is expected to be copied onto the detail.
            Bind(doc, group, "FrameLayer", ParameterType.Text, BuiltInParameterGroup.PG_CONSTRUCTION, BuiltInCategory.OST_Walls,
                BuiltInCategory.OST_DetailComponents);
            // The definitions are already bound to the document at this point, so the temporary
            // file is no longer needed.
            File.Delete(model.App.SharedParametersFilename);
            wall.SetParameterValue("FrameLayer", "Structure");
            doc.LoadFamilySymbol("Sill Seal.rfa", "45", out FamilySymbol sealType);
            // The family is moved into detail components so the parameters bound to that category
            // apply to its instances. It is activated before NewFamilyInstance places it.
            sealType.Family.FamilyCategory = Category.GetCategory(doc, BuiltInCategory.OST_DetailComponents);
            sealType.Activate();

            // The offsets are kept as they are, but StartLayoutRotate is given in degrees: 90 is
            // written to "Rotate" as π/2 radians.
            var rule = new LineBasedRule();
            rule.XAxis.Location = Location.Bottom;
            rule.XAxis.StartOffset = 0.1;
            rule.XAxis.EndOffset = 0.2;
            rule.XAxis.StartLayoutRotate = 90;
            rule.DetailSettings.FlipFacing = true;
            // The detail line lies along X from the origin to X = 19.685.
            var bottom = Line.CreateBound(new XYZ(0, 0, 0), new XYZ(19.685, 0, 0));
            var insertion = new LineDetailInsertion(bottom);
            using (var t = new Transaction(doc, "Smart Details"))
            {
                t.Start();
                FamilyInstance seal = doc.Create.NewFamilyInstance(bottom, sealType, doc.ActiveView);
                seal.SetParameterValue("#Host#Gap", 0.05);
                // "Top" is preset to true on purpose, and the assertions show the insertion clears
                // it and sets "Bottom" from the rule's location.
                seal.SetParameterValue("Top", true);
                var host = new ElementHost(wall);
                // The search line runs down the host, from the height curve's end point to its
                // start point.
                var searchDown = Line.CreateBound(host.HeightCurve.GetEndPoint(1), host.HeightCurve.GetEndPoint(0));
                insertion.SetInsertedDetail(seal, host, rule, bottom, null, searchDown, null, null);
                // The call is made twice, yet the detail ends facing-flipped and not hand-flipped,
                // so a repeat call doesn't undo or add a flip.
                insertion.FlipDetailIfNeeded();
                insertion.FlipDetailIfNeeded();
                t.Commit();
            }

            var detail = insertion.DetailAsFamilyInstance;
            Assert.Equal(wall.Id, insertion.HostElementId);
            Assert.True(detail.GetParameterValueAsBooleanNotNullable("Bottom"));
            Assert.False(detail.GetParameterValueAsBooleanNotNullable("Top"));
            Assert.Equal(0.1, detail.GetParameterValueAsDoubleNotNullable("Start Offset"), 9);
            Assert.Equal(0.2, detail.GetParameterValueAsDoubleNotNullable("End Offset"), 9);
            Assert.Equal(Math.PI / 2, detail.GetParameterValueAsDoubleNotNullable("Rotate"), 9);
            Assert.Equal("Structure", detail.GetParameterValue("FrameLayer"));
            Assert.Equal(0.05, wall.GetParameterValueAsDoubleNotNullable("BottomGap"), 9);
            Assert.True(detail.FacingFlipped);
            Assert.False(detail.HandFlipped);
            // Once the detail has been inserted, setting the layout location again throws a plain
            // Exception.
            Assert.Throws<Exception>(() => insertion.SetLayoutLocation(bottom));
        }

        [Fact]
        public void SmartDetailsFinishesADetailOnW1WithTheRuleOfTheSavedConfiguration()
        {
            var model = new Model();
            Document doc = model.Doc;
            // The configuration window's work: the first priority tab of the top and bottom faces set to
            // flip the detail's facing (their default rule doesn't), then OK's save.
            var configuration = new SmartDetailsConfiguration { GUID = Guid.NewGuid().ToString(), ConfigurationName = "Flipped" };
            // Every node of the tree, such as each face group, gets the same four priority tabs.
            var tree = new SmartDetailsTreeWindowVM(configuration);
            Assert.All(tree.TreeNodes, node => Assert.Equal(new[] { "Detail Priority 1", "Detail Priority 2", "Detail Priority 3", "Detail Priority 4" },
                node.TabsProvider.Select(tab => tab.DisplayName)));
            ((SDRule)tree.TreeNodes.Single(x => x.TAG == "LineTopBottomFaces").TabsProvider[0].Data).DetailSettings.FlipFacing = true;
            // The configuration is saved before the command runs. The flip found on the detail
            // afterwards can only come from this configuration's edited rule.
            SmartDetailsConfigurationRepository.GetRepository().Persist(configuration);

            doc.LoadFamilySymbol("Sill Seal.rfa", "45", out FamilySymbol sealType);
            sealType.Family.FamilyCategory = Category.GetCategory(doc, BuiltInCategory.OST_DetailComponents);
            sealType.Activate();
            using (var t = new Transaction(doc, "Place"))
            {
                t.Start();
                // The detail is stored in model.Named so FramingTests.Run can pick it by name
                // together with the wall W1.
                model.Named["Seal"] = doc.Create.NewFamilyInstance(Line.CreateBound(XYZ.Zero, new XYZ(19.685, 0, 0)), sealType, doc.ActiveView);
                t.Commit();
            }

            Assert.Equal(Result.Succeeded, FramingTests.Run(model, new SmartDetailsCommand(), "Seal", "W1"));
            Assert.True(((FamilyInstance)model.Named["Seal"]).FacingFlipped);
        }
    }
}
