/*
 * Checks the CNC marking naming rules on one stud placed in the example model. It covers the
 * default stud and plate rules and what an empty mark, a null element or an annotation rule
 * yields. It also checks that a MarkingConfigVM edited, saved to a temporary folder and read back
 * keeps its prefix and item order. Stud binds the FM module text parameters to structural framing
 * before placing the stud.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using MideLia.ElementUtils;
using MideLia.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using Xunit;

namespace MideLia.Tests
{
    /// <summary>Job 17: the CNC marking naming rules and the marking configurations they are kept in.</summary>
    public class CncMarkingRulesTests
    {
        /// <summary>A 45 x 145 stud of the example model with the given mark; members carry the FM module parameters.</summary>
        private static FamilyInstance Stud(Model model, string mark)
        {
            Document doc = model.Doc;
            FamilySymbol type = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>().First(x => x.Name == "45 x 145");
            Level level = new FilteredElementCollector(doc).OfClass(typeof(Level)).Cast<Level>().First();
            using (var t = new Transaction(doc, "Stud"))
            {
                t.Start();
                // A new file name per call keeps each model's shared parameter definitions apart.
                model.App.SharedParametersFilename = Path.Combine(Path.GetTempPath(), "cnc-" + Guid.NewGuid() + ".txt");
                DefinitionGroup group = model.App.OpenSharedParameterFile().Groups.Create("FM");
                var set = new CategorySet();
                set.Insert(Category.GetCategory(doc, BuiltInCategory.OST_StructuralFraming));
                foreach (string name in new[] { "FM Module Type", "FM Module Mark" })
                {
                    doc.ParameterBindings.Insert(group.Definitions.Create(new ExternalDefinitionCreationOptions(name, ParameterType.Text)),
                        new InstanceBinding(set), BuiltInParameterGroup.PG_IDENTITY_DATA);
                }
                // The bindings already live in the document, so only the temporary file goes.
                File.Delete(model.App.SharedParametersFilename);
                // A vertical member from the origin up 8 feet, about 2438 mm, placed as a column.
                FamilyInstance stud = doc.Create.NewFamilyInstance(Line.CreateBound(XYZ.Zero, new XYZ(0, 0, 8)), type, level, StructuralType.Column);
                // The second test passes null, and its assertions show the mark then counts as
                // having no value.
                stud.SetParameterValue(BuiltInParameter.ALL_MODEL_MARK, mark);
                t.Commit();
                return stud;
            }
        }

        [Fact]
        public void DefaultStudRulesNameAStudFromItsNumberTypeAndModuleMark()
        {
            var model = new Model();
            FamilyInstance stud = Stud(model, "12");
            // The T-join module mark of "W1" reads back below as "T W1".
            FmModuleWriter.SetFmModuleParameters(new[] { stud }, "Custom", FmModuleWriter.GetTJoinFmModuleMark("W1"));

            CNCMarkingRule rule = CNCMarkingRule.CreateDefaultStudsNamigConfiguration();

            // The default stud rule puts mark then type for the element name ("12" + "_" + "45 x
            // 145"), type then mark for the mark name, and the mark alone as position.
            Assert.Equal("12_45 x 145", rule.GenerateElementName(stud));
            Assert.Equal("45 x 145_12", rule.GenerateMarkName(stud));
            Assert.Equal("12", rule.GeneratePositionkName(stud));
            Assert.Equal("T W1", rule.GenerateModuleMarkName(stud));
            Assert.Equal("", rule.GenerateAnnotation(stud));
        }

        [Fact]
        public void ItemsWithoutAValueAreLeftOutWithTheirSuffixAndMissingRulesOrElementsGiveEmptyNames()
        {
            var model = new Model();
            FamilyInstance stud = Stud(model, null);
            CNCMarkingRule plates = CNCMarkingRule.CreateDefaultPlatesNamigConfiguration();

            // With no mark, the plate element name "mark_type" drops the mark together with its
            // "_" and leaves "45 x 145"; the mark name "type_mark" keeps the type's "_" and loses
            // only the empty mark.
            Assert.Equal("45 x 145", plates.GenerateElementName(stud));
            Assert.Equal("45 x 145_", plates.GenerateMarkName(stud));
            Assert.Equal("", plates.GeneratePositionkName(stud));
            Assert.Equal("", plates.GenerateElementName(null));
            Assert.Equal("", CNCMarkingRule.CreateDefaultAnnotationConfiguration("c", "Annotations").GenerateAnnotation(stud));
        }

        [Fact]
        public void AnEditedConfigurationIsSavedAndReadBackWithItsItemsInOrder()
        {
            var model = new Model();
            FamilyInstance stud = Stud(model, "7");
            string folder = Path.Combine(Path.GetTempPath(), "marking-" + Guid.NewGuid());
            MarkingConfigVM config = MarkingConfigVM.GetConfig();
            config.StudsMarkingRules.CommonNamingRule.RuleItems[0].Prefix = "S-";
            config.StudsMarkingRules.CommonNamingRule.RuleItems.Move(1, 0);
            try
            {
                // The folder is new, so the read below must find exactly this one configuration.
                config.Persist("Mine", MarkingConfigVM.GetPath(folder));

                MarkingConfigVM read = new MarkingConfigRepository(MarkingConfigVM.GetPath(folder)).Configurations.Single().Item;
                Assert.Equal("Mine", read.ConfigurationName);
                Assert.Equal("45 x 145S-7_", read.StudsMarkingRules.GenerateElementName(stud));
                // The plate rules were not edited, so they still give mark then type.
                Assert.Equal("7_45 x 145", read.PlatesMarkingRules.GenerateElementName(stud));
            }
            finally
            {
                // Recursive delete runs even when an assertion fails, removing the saved
                // configuration files with the folder.
                Directory.Delete(folder, true);
            }
        }
    }
}
