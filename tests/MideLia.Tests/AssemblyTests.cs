/*
 * Checks three behaviours of the assembly code on the example model. AssemblyCopiesCommand groups
 * the picked assemblies with the copies of their type and prints each group. GridAnnotationPlacer
 * returns only the grid that crosses W1. MainAssemblyAndCopiesUtils makes each assembly its own
 * group when the global main-and-copies mode is off. Each test builds a fresh Model, and the
 * grouping tests share Assemblies, which makes three assemblies in one transaction.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MideLia.Revit.FramingExtensions4D;
using MideLia.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly;
using MideLia.Revit.FramingExtensions4D.Classes.Assembly.Views.Annotations;
using MideLia.Revit.FramingExtensions4D.Classes.Commands;
using Xunit;

namespace MideLia.Tests
{
    /// <summary>Job 7: assemblies grouped with their identical copies, and where grid annotations go on the shop drawings.</summary>
    public class AssemblyTests
    {
        /// <summary>Assemblies of W1, W2 and the door; the one of W2 is made a copy of the one of W1.</summary>
        private static AssemblyInstance[] Assemblies(Model model)
        {
            using (var t = new Transaction(model.Doc, "Assemblies"))
            {
                t.Start();
                AssemblyInstance[] assemblies = new[] { "W1", "W2", "Door" }
                    .Select(name => AssemblyInstance.Create(model.Doc, new[] { model.Named[name].Id }, new ElementId(BuiltInCategory.OST_Walls)))
                    .ToArray();
                // Giving the second assembly the first one's type is what makes the assemblies of
                // W1 and W2 copies of each other; the door's assembly keeps a type of its own.
                assemblies[1].ChangeTypeId(assemblies[0].GetTypeId());
                t.Commit();
                return assemblies;
            }
        }

        [Fact]
        public void PickedAssembliesAreShownWithTheMainAssemblyAndTheCopiesOfTheirType()
        {
            var model = new Model();
            AssemblyInstance[] assemblies = Assemblies(model);
            // One multi-pick answer holding the assemblies of W2 and the door; W1's assembly is
            // never picked, yet the output must still list it as a copy.
            model.UiApp.ActiveUIDocument.Selection.QueuedMultiPicks.Enqueue(new[] { new Reference(assemblies[1]), new Reference(assemblies[2]) });
            string message = null;
            var shown = new StringWriter();
            TextWriter console = Console.Out;
            // The command prints its groups to the console; the finally block puts the old writer
            // back, so a failing Execute cannot leave later tests writing into this buffer.
            Console.SetOut(shown);
            try
            {
                Assert.Equal(Result.Succeeded, new AssemblyCopiesCommand().Execute(new ExternalCommandData(model.UiApp), ref message, new ElementSet()));
            }
            finally
            {
                Console.SetOut(console);
            }

            // No assembly owns a view yet, so the picked one of each type is the main one.
            Assert.Contains($"main {assemblies[1].Id.IntegerValue}, copies {assemblies[0].Id.IntegerValue}", shown.ToString());
            // The door's group has no copies, so its line ends right after "copies "; carriage
            // returns are dropped so the check holds with either line ending.
            Assert.Contains($"main {assemblies[2].Id.IntegerValue}, copies \n", shown.ToString().Replace("\r", ""));
        }

        [Fact]
        public void GridAnnotationsGoOnlyWhereAGridCutsThroughTheHost()
        {
            var model = new Model();
            // Converts millimetres to feet, the unit the model's coordinates use: 3000 * mm is
            // about 9.84.
            const double mm = 1 / 304.8;
            Grid across;
            using (var t = new Transaction(model.Doc, "Grids"))
            {
                t.Start();
                // The first grid runs at x = 3000 mm from y = -2000 to 2000 mm, the second along y
                // = 5000 mm, the third at x = 7000 mm; only the first may come back.
                across = Grid.Create(model.Doc, Line.CreateBound(new XYZ(3000 * mm, -2000 * mm, 0), new XYZ(3000 * mm, 2000 * mm, 0)));
                Grid.Create(model.Doc, Line.CreateBound(new XYZ(0, 5000 * mm, 0), new XYZ(6000 * mm, 5000 * mm, 0)));
                Grid.Create(model.Doc, Line.CreateBound(new XYZ(7000 * mm, -2000 * mm, 0), new XYZ(7000 * mm, 2000 * mm, 0)));
                t.Commit();
            }

            var planes = GridAnnotationPlacer.GetGridPlanesIntersectingElement(model.Named["W1"]);

            Assert.Equal(across.Id, Assert.Single(planes).Grid.Id);
        }

        [Fact]
        public void WithoutTheMainAndCopiesModeEveryAssemblyIsItsOwnGroup()
        {
            var model = new Model();
            AssemblyInstance[] assemblies = Assemblies(model);
            // The setting is static and shared by every test, so the finally block sets it back to
            // true even when an assertion fails.
            GLOBAL_SETTINGS.SA_ENABLE_MAIN_ASSEMBLY_AND_COPIES_MODE = false;
            try
            {
                // Only the two wall assemblies, which share a type, are passed; with the mode off
                // they still form two groups, in input order, each with no copies.
                var groups = MainAssemblyAndCopiesUtils.GroupAssemblyInstancesSA(assemblies.Take(2).ToList());

                Assert.Equal(new[] { assemblies[0].Id, assemblies[1].Id }, groups.Select(x => x.MainAssemblie.Id));
                Assert.All(groups, x => Assert.Empty(x.Copies));
            }
            finally
            {
                GLOBAL_SETTINGS.SA_ENABLE_MAIN_ASSEMBLY_AND_COPIES_MODE = true;
            }
        }
    }
}
