/*
 * Checks the names and depths the type name generator gives steel C and U profiles for a layer
 * width, in metric and imperial units. The tool type and display unit are static globals, so the
 * constructor switches to the steel tool and Dispose puts back the wood tool and metric units for
 * the tests that follow. Each test duplicates the model's Steel Stud type to set the flange width
 * and thickness.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Symbols.NameGeneration;
using Xunit;

namespace MideLia.Tests
{
    /// <summary>Job 21: steel C/U profile type names from the layer width.</summary>
    public class SteelTypeNameTests : IDisposable
    {
        /// <summary>
        /// Feet per millimetre: Revit keeps lengths in feet, so 100 * Mm is 100 mm in internal
        /// units.
        /// </summary>
        private const double Mm = 1 / 304.8;
        private readonly Model _model = new Model();

        public SteelTypeNameTests()
        {
            GLOBAL_STATE.TOOL_TYPE = WallPlusType.Steel;
        }

        public void Dispose()
        {
            GLOBAL_STATE.TOOL_TYPE = WallPlusType.Wood;
            GLOBAL_PARAMETERS.DUT = DisplayUnit.METRIC;
        }

        /// <summary>A steel profile type of the model's steel stud family with its flange width and thickness ("bf", "tf").</summary>
        private FamilySymbol Profile(string name, double bfMm, double tfMm)
        {
            Document doc = _model.Doc;
            using (var t = new Transaction(doc, "Profile"))
            {
                t.Start();
                // Because the type is duplicated inside a transaction, the model's own Steel Stud
                // type keeps its values.
                var symbol = (FamilySymbol)new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()
                    .First(x => x.FamilyName == "Steel Stud").Duplicate(name);
                symbol.LookupParameter("bf").Set(bfMm * Mm);
                symbol.LookupParameter("tf").Set(tfMm * Mm);
                t.Commit();
                return symbol;
            }
        }

        [Fact]
        public void MetricNamesGivePlatesTheLayerWidthWithTheirAllowanceAndStudsTheLayerWidth()
        {
            FamilySymbol plate = Profile("U100-42-12", 41.6, 1.2);
            FamilySymbol stud = Profile("C150-42-12", 41.6, 1.2);

            string plateName = TypeNameGeneratorFactory.Create().Generate(plate, 100 * Mm, out double plateD);
            string studName = TypeNameGeneratorFactory.Create().Generate(stud, 150 * Mm, out double studD);

            // For a 100 mm layer, the plate name and depth carry 104 mm, a 4 mm allowance, while
            // the stud keeps 150. The 41.6 mm flange shows as 42 and the 1.2 mm thickness as 12.
            Assert.Equal("U10442-12", plateName);
            Assert.Equal(104 * Mm, plateD, 9);
            Assert.Equal("C15042-12", studName);
            Assert.Equal(150 * Mm, studD, 9);
        }

        [Fact]
        public void PlateAllowanceGrowsAboveOneAndThreeHundredMillimetres()
        {
            FamilySymbol plate = Profile("U100-42-12", 41.6, 1.2);
            ITypeNameGenerator generator = TypeNameGeneratorFactory.Create();

            // Traced: 100 gives 104; 101 and 300 get 5 mm more; 301 gets 6 mm more, giving 307.
            Assert.StartsWith("U106", generator.Generate(plate, 101 * Mm, out _));
            Assert.StartsWith("U305", generator.Generate(plate, 300 * Mm, out _));
            Assert.StartsWith("U307", generator.Generate(plate, 301 * Mm, out double d));
            Assert.Equal(307 * Mm, d, 9);
        }

        [Fact]
        public void ImperialUnitsAndTheWoodToolGiveTheIndustryDesignation()
        {
            FamilySymbol track = Profile("362T125-54", 1.25 * 25.4, 0.054 * 25.4);
            FamilySymbol stud = Profile("362S162-54", 1.625 * 25.4, 0.054 * 25.4);
            GLOBAL_PARAMETERS.DUT = DisplayUnit.IMPERIAL;

            // In imperial units the track keeps the layer width of 3.625 in as its depth, shown as
            // 362, with the 1.25 in flange as 125 and the 0.054 in thickness as 54.
            Assert.Equal("362T125-54", TypeNameGeneratorFactory.Create().Generate(track, 3.625 * 25.4 * Mm, out double d));
            Assert.Equal(3.625 * 25.4 * Mm, d, 9);
            GLOBAL_PARAMETERS.DUT = DisplayUnit.METRIC;
            GLOBAL_STATE.TOOL_TYPE = WallPlusType.Wood;
            // With the wood tool the name keeps this imperial form even in metric units: 6 in
            // shows as 600 and the 1.625 in flange as 162.
            Assert.Equal("600S162-54", TypeNameGeneratorFactory.Create().Generate(stud, 6 * 25.4 * Mm, out _));
        }
    }
}
