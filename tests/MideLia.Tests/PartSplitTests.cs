using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MideLia.Revit.FramingExtensions4D.Classes.Commands;
using MideLia.Revit.FramingExtensions4D.Classes.Parts.Split.Modify;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.SheetingDimensions;
using MideLia.Revit.FramingExtensions4D.Frame.Layers;
using MideLia.Example;
using MideLia.Utilities.AppDomainUtils;
using Xunit;

namespace MideLia.Tests
{
    /// <summary>Job 4: splitting the sheathing parts of a framed wall into sheets, and re-splitting one part.</summary>
    public class PartSplitTests : OwnSettingsFolderTests
    {
        private const double Mm = 1 / 304.8;

        /// <summary>The sheet sizes tab of the sheathing configuration window's tree (its form can't load here: WPF).</summary>
        private static SheatingDimensions SheetSizesTab(SheathingConfigurationVM config)
        {
            return (SheatingDimensions)new SheathingConfigurationTreeWindowVM(config).TreeNodes.Single(x => x.TAG == "SheathingDimensions").TabsProvider[0].Data;
        }

        /// <summary>
        /// Frames W1 through its command, with the sheathing configuration the example's model file saves and links with
        /// W1's Substrate layer (3), as the example host does; that configuration, Board 12.
        /// </summary>
        internal static SheathingConfigurationVM FrameW1WithSplit(Model model)
        {
            FramingTests.SaveStudConfiguration(model.Doc);
            Program.SaveSheathingConfigurations(model.Doc, Model.File);
            Assert.Equal(Result.Succeeded, FramingTests.Run(model, new FrameCommand(), "W1"));
            return SheathingSettingsConfigurationRepository.GetRepository().Configurations.Select(x => x.Item).Single(x => x.ConfigurationName == "Board 12");
        }

        /// <summary>The undivided parts of the wall's layer (1-based number).</summary>
        private static List<Part> Sheets(Model model, int layerNumber)
        {
            return new FilteredElementCollector(model.Doc).OfClass(typeof(Part)).Cast<Part>()
                .Where(p => p.get_Parameter(BuiltInParameter.DPART_LAYER_INDEX).AsInteger() == layerNumber)
                .Where(p => !PartUtils.GetAssociatedParts(model.Doc, p.Id, true, false).Any())
                .ToList();
        }

        /// <summary>The part's extent in millimetres along the wall (x) and up (z): {x0, x1, z0, z1}.</summary>
        private static double[] Extent(Part part)
        {
            BoundingBoxXYZ box = part.get_BoundingBox(null);
            return new[] { box.Min.X, box.Max.X, box.Min.Z, box.Max.Z }.Select(x => Math.Round(x / Mm, 1)).ToArray();
        }

        [Fact]
        public void FrameSplitsTheLinkedSheathingLayerIntoItsBoardsJoinedOnStuds()
        {
            var model = new Model();
            FrameW1WithSplit(model);

            List<double[]> sheets = Sheets(model, 3).Select(Extent).ToList();
            // Rows of Board 12's sheets (2400 x 1200, lying) from the bottom; columns at most 2400 long, from one end
            // of the wall to the other, each joint moved back onto the last member of the full height within the
            // sheet: up to 2400 the left king (1332.5; the trimmers, bottom trimmers and the cripple at 2000 don't
            // count), up to 1332.5 + 2400 = 3732.5 the stud at 3622.5; the last 2377.5 fit one sheet.
            Assert.Equal(new[] { 0.0, 1200, 2400 }, sheets.Select(x => x[2]).Distinct().OrderBy(x => x));
            List<double> joints = sheets.Select(x => x[0]).Distinct().OrderBy(x => x).ToList();
            Assert.Equal(new[] { 0, 1332.5, 3622.5 }, joints);
            Assert.All(sheets, x => Assert.True(x[1] - x[0] <= 2400 && x[3] - x[2] <= 1200));
            Assert.Equal(6000, sheets.Max(x => x[1]));
            Assert.Equal(sheets.Count, joints.Count * 3);
            // The other layers stay whole.
            Assert.Single(Sheets(model, 1));
        }

        [Fact]
        public void ModifyPartSplitSplitsThePickedSheetAgainByTheEditedSheetSize()
        {
            var model = new Model();
            SheathingConfigurationVM config = FrameW1WithSplit(model);
            Part sheet = Sheets(model, 3).OrderBy(x => Extent(x)[0]).ThenBy(x => Extent(x)[2]).First();
            double[] before = Extent(sheet);
            // What the configuration window gives back: the layer's configuration, its sheets made 600 mm long in the tab.
            SheetSizesTab(config).Horizontal.Length = 600 * Mm;
            var modify = new ModifyPartSplit(model.UiApp.ActiveUIDocument)
            {
                SheathingConfigRepository = new DummyPartOrSheathingRepository(new PartOrSheathingConfiguration(config, null, FrameLayerType.Sheeting))
            };

            using (var t = new Transaction(model.Doc, "Modify Part Split"))
            {
                t.Start();
                Assert.Equal(Result.Succeeded, modify.ResetAndSplitSelectedPart(sheet, model.Doc));
                t.Commit();
            }

            List<double[]> pieces = PartUtils.GetAssociatedParts(model.Doc, sheet.Id, false, false)
                .Select(model.Doc.GetElement).Cast<Part>().Select(Extent).ToList();
            Assert.True(pieces.Count > 1);
            Assert.All(pieces, x => Assert.True(x[1] - x[0] <= 600 && x[2] == before[2] && x[3] == before[3]));
            Assert.Equal(new[] { before[0], before[1] }, new[] { pieces.Min(x => x[0]), pieces.Max(x => x[1]) });
        }
    }
}
