using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using MideLia.CompoundStructureExtensions.Utilities;
using MideLia.Example;
using MideLia.Revit.FramingExtensions4D.Classes.Commands;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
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
    }
}
