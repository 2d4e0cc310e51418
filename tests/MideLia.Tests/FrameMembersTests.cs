using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using MideLia.CompoundStructureExtensions.Utilities;
using MideLia.Example;
using MideLia.Revit.FramingExtensions4D.Classes.Commands;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using Xunit;
using static MideLia.Tests.FramingTests;

namespace MideLia.Tests
{
    /// <summary>
    /// Job 3: the Frame Members and Alignment buttons on W1 of the example model. The Move Stud distance and the
    /// messages are WinForms dialogs, answered as the example host answers them (the tests run under xvfb-run).
    /// </summary>
    public class FrameMembersTests
    {
        private const double Mm = 1 / 304.8;

        static FrameMembersTests()
        {
            Program.AnswerDialogs();
        }

        private static Model FramedW1()
        {
            var model = new Model();
            SaveStudConfiguration(model.Doc);
            Run(model, new FrameCommand(), "W1");
            return model;
        }

        [Fact]
        public void ADeletedStudOrCrippleStaysDeletedThroughUpdateFrameAndRestoreDeletedStudsBuildsItAgain()
        {
            Model model = FramedW1();
            model.Named["stud"] = Member(model.Doc, "422.5,45");
            model.Named["cripple"] = Member(model.Doc, "2000,45");

            Assert.Equal(Result.Succeeded, Run(model, new DeleteStudCommand(), "stud"));
            Assert.Equal(Result.Succeeded, Run(model, new DeleteStudCommand(), "cripple"));
            Assert.Equal(Result.Succeeded, Run(model, new UpdateFrameCommand(), "W1"));
            Assert.DoesNotContain("422.5,45 422.5,2655", Members(model.Doc));
            Assert.DoesNotContain("2000,45 2000,855", Members(model.Doc));

            Assert.Equal(Result.Succeeded, Run(model, new RestoreDeletedStudsCommand(), "W1"));
            Assert.Contains("422.5,45 422.5,2655", Members(model.Doc));
            Assert.Contains("2000,45 2000,855", Members(model.Doc));
        }

        [Fact]
        public void AMovedStudOrCrippleKeepsItsOffsetThroughUpdateFrameAndRestoreMovedStudsPutsItBack()
        {
            Model model = FramedW1();
            model.Named["stud"] = Member(model.Doc, "422.5,45");
            model.Named["cripple"] = Member(model.Doc, "2000,45");

            Program.QueueAnswers(new[] { "dialog=100", "dialog=OK" });
            Assert.Equal(Result.Succeeded, Run(model, new MoveStudCommand(), "stud"));
            Program.QueueAnswers(new[] { "dialog=-200", "dialog=OK" });
            Assert.Equal(Result.Succeeded, Run(model, new MoveStudCommand(), "cripple"));
            Assert.Equal(Result.Succeeded, Run(model, new UpdateFrameCommand(), "W1"));
            Assert.Contains("522.5,45 522.5,2655", Members(model.Doc));
            Assert.Contains("1800,45 1800,855", Members(model.Doc));

            Assert.Equal(Result.Succeeded, Run(model, new RestoreMovedStudsCommand(), "W1"));
            Assert.Contains("422.5,45 422.5,2655", Members(model.Doc));
            Assert.Contains("2000,45 2000,855", Members(model.Doc));
            Assert.DoesNotContain("522.5,45 522.5,2655", Members(model.Doc));
        }

        [Fact]
        public void ACopiedStudAddedToItsFrameStaysThroughUpdateFrameAndDeleteCopiedElementsDeletesIt()
        {
            Model model = FramedW1();
            FamilyInstance stud = Member(model.Doc, "422.5,45");
            // The host's Copy: the copy 200 mm to the right carries the stud data of its original.
            using (var copy = new Transaction(model.Doc, "Copy"))
            {
                copy.Start();
                var line = ((LocationCurve)stud.Location).Curve.CreateTransformed(Transform.CreateTranslation(new XYZ(200 * Mm, 0, 0)));
                model.Named["copy"] = model.Doc.Create.NewFamilyInstance(line, stud.Symbol, (Level)model.Doc.GetElement(stud.LevelId), StructuralType.Beam);
                StudInfo.GetStudInfoFromElement(stud).PersistOn(model.Named["copy"]);
                copy.Commit();
            }

            Assert.Equal(Result.Succeeded, Run(model, new AddCopiedElementCommand(), "copy"));
            Assert.Equal(Result.Succeeded, Run(model, new UpdateFrameCommand(), "W1"));
            Assert.Contains("622.5,45 622.5,2655", Members(model.Doc));
            Assert.Contains("422.5,45 422.5,2655", Members(model.Doc));

            Assert.Equal(Result.Succeeded, Run(model, new DeleteCopiedElementsCommand(), "W1"));
            Assert.DoesNotContain("622.5,45 622.5,2655", Members(model.Doc));
            Assert.Contains("422.5,45 422.5,2655", Members(model.Doc));
        }

        [Fact]
        public void ABeamOfNoFrameAddedToTheFrameOfAStudIsTakenOutAgain()
        {
            Model model = FramedW1();
            model.Named["stud"] = Member(model.Doc, "422.5,45");
            using (var draw = new Transaction(model.Doc, "Beam"))
            {
                draw.Start();
                var stud = (FamilyInstance)model.Named["stud"];
                model.Named["beam"] = model.Doc.Create.NewFamilyInstance(Line.CreateBound(new XYZ(0, 0, 1000 * Mm), new XYZ(1000 * Mm, 0, 1000 * Mm)),
                    stud.Symbol, (Level)model.Doc.GetElement(stud.LevelId), StructuralType.Beam);
                draw.Commit();
            }
            var host = new FramingHost((Wall)model.Named["W1"]);
            bool Added() => TotalFrameUtils.GetTotalFrameFromElement(host, host.ParentHost.GetCoreLayer(true))
                .ExternalAdditionalFrameElements.AddedExternalFrameElements.CopiedFrameElements.Any(x => x.ElementUid == model.Named["beam"].UniqueId);

            // The beam is selected beforehand, the stud is picked.
            model.UiApp.ActiveUIDocument.Selection.SetElementIds(new List<ElementId> { model.Named["beam"].Id });
            Assert.Equal(Result.Succeeded, Run(model, new AddExternalFreeFrameElementCommand(), "stud"));
            Assert.True(Added());

            model.UiApp.ActiveUIDocument.Selection.SetElementIds(new List<ElementId>());
            Assert.Equal(Result.Succeeded, Run(model, new RemoveExternalFreeFrameElementCommand(), "beam"));
            Assert.False(Added());
        }

        [Fact]
        public void DeleteStudGivenABeamOfNoFrameIsCancelledAndChangesNothing()
        {
            Model model = FramedW1();
            using (var draw = new Transaction(model.Doc, "Post"))
            {
                draw.Start();
                var stud = Member(model.Doc, "422.5,45");
                model.Named["post"] = model.Doc.Create.NewFamilyInstance(Line.CreateBound(new XYZ(3000 * Mm, 0, 45 * Mm), new XYZ(3000 * Mm, 0, 2655 * Mm)),
                    stud.Symbol, (Level)model.Doc.GetElement(stud.LevelId), StructuralType.Beam);
                draw.Commit();
            }
            List<string> members = Members(model.Doc);

            Assert.Equal(Result.Cancelled, Run(model, new DeleteStudCommand(), "post"));
            Assert.Equal(members, Members(model.Doc));
        }

        [Fact]
        public void AligningByAnExternalStudLaysTheStudsOutOnItsSpacing()
        {
            Model model = FramedW1();
            model.Named["trimmer"] = Member(model.Doc, "2622.5,45");
            model.Named["stud"] = Member(model.Doc, "422.5,45");

            Assert.Equal(Result.Succeeded, Run(model, new AlignStudsByExternalStudCommand(), "trimmer", "stud"));
            AssertStudsAt(model, 222.5, 622.5, 1022.5, 3022.5, 5822.5);
            Assert.DoesNotContain("422.5,45 422.5,2655", Members(model.Doc));

            // From the right king the grid runs through 2667.5, where the king alone stands.
            model.Named["king"] = Member(model.Doc, "2667.5,45");
            Assert.Equal(Result.Succeeded, Run(model, new AlignStudsByExternalStudCommand(), "king", "stud"));
            AssertStudsAt(model, 267.5, 1067.5, 3067.5, 5467.5);
            Assert.Single(Members(model.Doc), "2667.5,45 2667.5,2655");
        }

        [Fact]
        public void AligningByAStudOfTheFrameLaysTheStudsOutOnItsSpacingAndAKingComesAgainstAStudTooNear()
        {
            Model model = FramedW1();
            model.Named["stud"] = Member(model.Doc, "422.5,45");
            Program.QueueAnswers(new[] { "dialog=45", "dialog=OK" });
            Assert.Equal(Result.Succeeded, Run(model, new MoveStudCommand(), "stud"));

            // The grid is laid from where the moved stud stands (467.5): its move does not apply again.
            Assert.Equal(Result.Succeeded, Run(model, new AlignStudsBySelectedStudCommand(), "stud"));
            AssertStudsAt(model, 67.5, 467.5, 1267.5, 2867.5, 5667.5);
            Assert.DoesNotContain("822.5,45 822.5,2655", Members(model.Doc));
            Assert.DoesNotContain("112.5,45 112.5,2655", Members(model.Doc));
            // The stud at 1267.5 leaves 20 mm to the left king: the king and the trimmers move 20 mm
            // towards it, the king's face against the stud's, and stay there through Update Frame.
            Assert.Equal(Result.Succeeded, Run(model, new UpdateFrameCommand(), "W1"));
            AssertStudsAt(model, 1267.5, 1312.5);
            Assert.Contains("1402.5,45 1402.5,855", Members(model.Doc));
            Assert.Contains("1357.5,45 1357.5,2100", Members(model.Doc));
            // The header and the sill run from the moved trimmer's face (1380) to the right trimmer's (2600).
            Assert.Contains("1380,2122.5 2600,2122.5", Members(model.Doc));
            Assert.Contains("1380,877.5 2600,877.5", Members(model.Doc));
        }

        [Fact]
        public void AligningByAnExternalFaceBringsThePickedStudFaceOntoIt()
        {
            Model model = FramedW1();
            model.Named["trimmer"] = Member(model.Doc, "2622.5,45");
            model.Named["stud"] = Member(model.Doc, "422.5,45");
            // The trimmer's face at 2645 and the stud's face at 445, both facing right.
            model.UiApp.ActiveUIDocument.Selection.QueuedPickPoints.Enqueue(new XYZ(2645 * Mm, 0, 1000 * Mm));
            model.UiApp.ActiveUIDocument.Selection.QueuedPickPoints.Enqueue(new XYZ(445 * Mm, 0, 1000 * Mm));

            Assert.Equal(Result.Succeeded, Run(model, new AlignStudsByExternalFaceAndStudFaceCommand(), "trimmer", "stud"));
            AssertStudsAt(model, 222.5, 622.5, 1022.5, 3022.5, 5822.5);

            // The cripple's left face at 1977.5 and the right face of the stud now at 622.5: the grid runs
            // every 400 mm through 1955, and its place at 5955, 22.5 mm from the end stud at 5977.5, gets no stud.
            model.Named["cripple"] = Member(model.Doc, "2000,45");
            model.Named["stud"] = Member(model.Doc, "622.5,45");
            model.UiApp.ActiveUIDocument.Selection.QueuedPickPoints.Enqueue(new XYZ(1977.5 * Mm, 0, 500 * Mm));
            model.UiApp.ActiveUIDocument.Selection.QueuedPickPoints.Enqueue(new XYZ(645 * Mm, 0, 1000 * Mm));
            Assert.Equal(Result.Succeeded, Run(model, new AlignStudsByExternalFaceAndStudFaceCommand(), "cripple", "stud"));
            AssertStudsAt(model, 355, 1155, 2755, 5555);
            Assert.DoesNotContain(Members(model.Doc), m => m.EndsWith(",2655") && m.StartsWith("5955,"));
            // The stud at 2755 leaves 42.5 mm to the right king: the king, the trimmer and the bottom trimmer
            // move 42.5 mm towards it; the header and the sill reach the trimmer's face (2642.5), the bottom
            // trimmer (2620) stands under the sill.
            AssertStudsAt(model, 2710);
            Assert.Contains("1400,2122.5 2642.5,2122.5", Members(model.Doc));
            Assert.Contains("1400,877.5 2642.5,877.5", Members(model.Doc));
            Assert.Contains("2620,45 2620,855", Members(model.Doc));
        }

        [Fact]
        public void AligningByTwoFacesPutsTheLastStudAgainstTheSecondFace()
        {
            Model model = FramedW1();
            model.Named["stud"] = Member(model.Doc, "422.5,45");
            // The stud's face at 400 and W2's face towards W1, at 5915.
            model.UiApp.ActiveUIDocument.Selection.QueuedPickPoints.Enqueue(new XYZ(400 * Mm, 0, 1000 * Mm));
            model.UiApp.ActiveUIDocument.Selection.QueuedPickPoints.Enqueue(new XYZ(5915 * Mm, 2000 * Mm, 1000 * Mm));

            Assert.Equal(Result.Succeeded, Run(model, new AlignStudsByTwoFacesCommand(), "stud", "W2", "stud"));
            AssertStudsAt(model, 422.5, 5622.5, 5892.5);
        }

        [Fact]
        public void AligningByTwoExternalStudsPutsAStudOnEachAndGoesOnAtTheSpacingToBothEnds()
        {
            Model model = FramedW1();
            model.Named["first"] = Member(model.Doc, "822.5,45");
            model.Named["last"] = Member(model.Doc, "5222.5,45");

            // Studs on 822.5 and 5222.5, every 400 mm between them and beyond them up to the end studs
            // (422.5 and 5622.5), none in the window between its kings (1332.5 and 2667.5); Update Frame keeps them.
            Assert.Equal(Result.Succeeded, Run(model, new AlignStudsByTwoExternalStudsCommand(), "first", "last", "first"));
            Assert.Equal(Result.Succeeded, Run(model, new UpdateFrameCommand(), "W1"));
            AssertStudsAt(model, 422.5, 822.5, 1222.5, 2822.5, 3222.5, 3622.5, 4022.5, 4422.5, 4822.5, 5222.5, 5622.5);
        }

        /// <summary>
        /// The cripples under the sill stand on the grid of the nearest stud on their left (1222.5) at the cripple
        /// spacing (609.6), or on the studs' grid (every 400 mm from 22.5), which runs on under the window; a
        /// cripple moved beforehand (by 380, to 2380) stands on its grid place there, its move no longer applies.
        /// </summary>
        [Theory]
        [InlineData(false, 0, new[] { 1832.1, 2441.7 })]
        [InlineData(true, 380, new[] { 1622.5, 2022.5, 2422.5 })]
        public void CripplesAlignedWithTheNearestLeftStudOrWithTheStudsStandOnTheirGrid(bool withStuds, double move, double[] xs)
        {
            Model model = FramedW1();
            model.Named["stud"] = Member(model.Doc, "422.5,45");
            model.Named["cripple"] = Member(model.Doc, "2000,45");
            Program.QueueAnswers(new[] { $"dialog={move}", "dialog=OK" });
            Assert.Equal(Result.Succeeded, Run(model, new MoveStudCommand(), "cripple"));

            IExternalCommand command = withStuds ? (IExternalCommand)new AlignCripplesWithStudsCommand() : new AlignCripplesWithLeftStudCommand();
            Assert.Equal(Result.Succeeded, Run(model, command, "stud"));
            // Under the sill stand the cripples and, at its ends, the bottom trimmers (1422.5, 2577.5).
            Assert.Equal(xs.Concat(new[] { 1422.5, 2577.5 }).OrderBy(x => x).Select(x => $"{x},45 {x},855"),
                Members(model.Doc).Where(m => m.EndsWith(",855")).OrderBy(m => m));
        }

        [Fact]
        public void AligningNoggingsShiftsTheirRowsOntoThePickedElement()
        {
            var model = new Model();
            SaveStudConfiguration(model.Doc);
            SaveNoggingsFrom1200(model.Doc, rows =>
            {
                rows.Spacing = 600 * Mm;
                rows.Number = 2;
            });
            Run(model, new FrameCommand(), "W1");
            model.Named["sill"] = Member(model.Doc, "1400,877.5");
            model.Named["nogging"] = Member(model.Doc, "22.5,1200");

            Assert.Equal(Result.Succeeded, Run(model, new AlignNoggingsCommand(), "sill", "nogging"));
            // The rows at 1200 and 1800 move down by 322.5, the first onto the sill's line.
            Assert.Contains("22.5,877.5 422.5,877.5", Members(model.Doc));
            Assert.Contains("22.5,1477.5 422.5,1477.5", Members(model.Doc));
            Assert.DoesNotContain(Members(model.Doc), m => m.EndsWith(",1200"));
        }

        [Fact]
        public void TheFrameMaxSpacingSpreadsTheStudsEvenlyAtTheLargestSpacingWithinTheStudSpacing()
        {
            Model model = FramedW1();
            model.Named["stud"] = Member(model.Doc, "422.5,45");

            Assert.Equal(Result.Succeeded, Run(model, new SetFrameMaxSpacingCommand(), "stud"));
            // 5955 mm between the end studs in 15 spacings of 397 mm: 22.5 + 397 k, none in the window
            // between its kings (1332.5 and 2667.5); Update Frame keeps them.
            double[] xs = { 419.5, 816.5, 1213.5, 2801.5, 3198.5, 3595.5, 3992.5, 4389.5, 4786.5, 5183.5, 5580.5 };
            AssertStudsAt(model, xs);
            Assert.Equal(Result.Succeeded, Run(model, new UpdateFrameCommand(), "W1"));
            AssertStudsAt(model, xs);
            Assert.DoesNotContain("5619.5,45 5619.5,2655", Members(model.Doc));
        }

        [Fact]
        public void VerticalSidingOfOneWallIsAlignedWithThatOfAParallelWall()
        {
            var model = new Model();
            SaveStudConfiguration(model.Doc);
            // The default configuration lays vertical siding boards; W3, moved 100 mm along, has its boards off W1's.
            WallPlusConfigRepository repository = WallPlusConfigRepository.GetCachedConfigurationsRepository(true);
            FrameConfigurationInfo configuration = repository.GetDefaultConfig().Item;
            configuration.DefaultCommonFramingSettings.ConfigType = ConfigurationType.VerticalSiding;
            repository.Persist(configuration, model.Doc, null);
            using (var move = new Transaction(model.Doc, "Move"))
            {
                move.Start();
                ElementTransformUtils.MoveElement(model.Doc, model.Named["W3"].Id, new XYZ(100 * Mm, 0, 0));
                move.Commit();
            }
            Run(model, new FrameCommand(), "W1");
            Run(model, new FrameCommand(), "W3");
            model.Named["board"] = Member(model.Doc, "422.5,45");
            model.Named["other"] = Member(model.Doc, "522.5,45");

            Assert.Equal(Result.Succeeded, Run(model, new AlignVerticalSidingCommand(), "board", "other"));
            AssertStudsAt(model, 1622.5, 2022.5);
            Assert.DoesNotContain("522.5,45 522.5,2655", Members(model.Doc));
        }

        private static void AssertStudsAt(Model model, params double[] xs)
        {
            List<string> members = Members(model.Doc);
            Assert.All(xs, x => Assert.Contains($"{x},45 {x},2655", members));
        }
    }
}
