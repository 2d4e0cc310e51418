/*
 * Drives the framing commands on wall W1 of the example model and checks the members they leave,
 * read back in millimetres. Each test builds its own Model and calls SaveStudConfiguration. Where
 * a test changes noggings or stud settings, it persists that change before the command runs. Run
 * queues named elements as the command's picks and executes the command, and FramingHostKindTests
 * reuses it. Members and Member turn every Stud-family instance into an "x0,z0 x1,z1" string, so
 * an expected layout is a plain string. The update, reset, delete, flip, trim, analytical and
 * split tests frame W1 first and then act on that frame.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using MideLia.Revit.FramingExtensions4D;
using MideLia.Revit.FramingExtensions4D.Classes.Commands;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.Settings;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Split;
using MideLia.Revit.FramingExtensions4D.Classes.Split.PlateSplit;
using MideLia.Revit.FramingExtensions4D.Classes.Framing;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.CompoundStructureExtensions.Utilities;
using MideLia.Geometry;
using MideLia.Example;
using MideLia.Revit.WPFStyles.ObservableCollections;
using Xunit;

namespace MideLia.Tests
{
    /// <summary>Jobs 1, 2, 3 and 22: framing a wall, updating and deleting the frame, editing its members.</summary>
    public class FramingTests
    {
        /// <summary>
        /// Feet per millimetre, since Revit's internal unit is the foot: 1200 * Mm is about 3.937
        /// ft, and a coordinate in feet divided by Mm gives millimetres.
        /// </summary>
        private const double Mm = 1 / 304.8;
        /// <summary>Saves the framing configuration the example's model file names, as the example host does.</summary>
        internal static void SaveStudConfiguration(Document doc)
        {
            // Called before any command runs, both by each framing test here and by the
            // FramingHostKindTests constructor.
            Program.SaveFramingConfigurations(doc, Model.File);
        }

        /// <summary>
        /// Saves the default configuration laying noggings of the stud type from 1200 mm up, in one row or as the rows
        /// are set.
        /// </summary>
        internal static void SaveNoggingsFrom1200(Document doc, Action<ArrayNoggings> rows = null)
        {
            // Takes the default configuration from the cached repository, edits its first nogging
            // set in place and persists it; indexing 0 fails if the default configuration has no
            // noggings.
            WallPlusConfigRepository repository = WallPlusConfigRepository.GetCachedConfigurationsRepository(true);
            FrameConfigurationInfo configuration = repository.GetDefaultConfig().Item;
            NoggingSettings nogging = configuration.NoggingsConfiguration.Noggings[0];
            // The block takes the first family type whose family is Stud, and First throws if the
            // document loads no such family.
            CheckTypeUtils.SetType(nogging.Block.Block, new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol))
                .Cast<FamilySymbol>().First(x => x.FamilyName == "Stud"), true);
            nogging.Settings.InsertNoggings = true;
            // Rows count from the bottom with the first at 1200 mm up, which is why the nogging
            // tests filter members ending in ",1200".
            nogging.Settings.Array1.ArrayDirection = ArrayFromTopBottom.FromBottom;
            nogging.Settings.Array1.Offset = 1200 * Mm;
            // The callback runs after these defaults, so anything it sets wins; it is
            // null-checked, so callers may pass nothing.
            rows?.Invoke(nogging.Settings.Array1);
            // Persisting comes last so that the callback's changes are saved as well.
            repository.Persist(configuration, doc, null);
        }

        /// <summary>
        /// Same as the overload below, with the command's message discarded.
        /// </summary>
        internal static Result Run(Model model, IExternalCommand command, params string[] picks)
        {
            return Run(model, command, out string _, picks);
        }

        internal static Result Run(Model model, IExternalCommand command, out string message, params string[] picks)
        {
            // Every pick name must be a key of model.Named; an unknown name throws
            // KeyNotFoundException before anything is queued.
            List<Reference> references = picks.Select(p => new Reference(model.Named[p])).ToList();
            // Both queues are emptied first, so no pick left unconsumed by an earlier command in
            // the same test can feed this one.
            model.UiApp.ActiveUIDocument.Selection.QueuedPicks.Clear();
            model.UiApp.ActiveUIDocument.Selection.QueuedMultiPicks.Clear();
            // Each reference is queued singly for single picks and the whole list as one entry for
            // a multi-pick, so the command gets the same elements whichever way it asks; with no
            // picks the multi-pick entry is an empty list.
            references.ForEach(model.UiApp.ActiveUIDocument.Selection.QueuedPicks.Enqueue);
            model.UiApp.ActiveUIDocument.Selection.QueuedMultiPicks.Enqueue(references);
            message = string.Empty;
            // The command gets a fresh ExternalCommandData over the model's UIApplication and an
            // empty element set; its Result comes back unchanged for the test to assert.
            return command.Execute(new ExternalCommandData(model.UiApp), ref message, new ElementSet());
        }

        /// <summary>The members' axes in millimetres, as "x0,z0 x1,z1" with the ends ordered left to right, bottom to top.</summary>
        internal static List<string> Members(Document doc)
        {
            // Only Stud-family instances are listed, which leaves out windows and hosts; tests
            // only use Contains on the list, so its order never matters.
            return new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
                .Where(x => x.Symbol.FamilyName == "Stud")
                .Select(x => Members(doc, x))
                .ToList();
        }

        /// <summary>The frame member whose axis starts at the point (millimetres, as Members gives it).</summary>
        internal static FamilyInstance Member(Document doc, string start)
        {
            // The trailing space makes the start match exactly: "422.5,45" would otherwise also
            // match a member starting at "422.5,455". First throws if no member starts there.
            return new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
                .Where(x => x.Symbol.FamilyName == "Stud")
                .First(x => Members(doc, x).StartsWith(start + " "));
        }

        private static string Members(Document doc, FamilyInstance member)
        {
            // The cast assumes a curve-based member.
            Curve c = ((LocationCurve)member.Location).Curve;
            // Ends are ordered by X + Z, so a stud from (422.5, 2655) to (422.5, 45) sums to 467.5
            // before 3077.5 and reads "422.5,45 422.5,2655"; Y is dropped, so only the wall's
            // elevation is compared, rounded to 0.1 mm.
            return string.Join(" ", new[] { c.GetEndPoint(0), c.GetEndPoint(1) }.OrderBy(p => p.X + p.Z)
                .Select(p => $"{Math.Round(p.X / Mm, 1)},{Math.Round(p.Z / Mm, 1)}"));
        }

        [Fact]
        public void FrameCommandFramesW1WithPlatesStudsAndWindowMembers()
        {
            var model = new Model();
            SaveStudConfiguration(model.Doc);
            Assert.Equal(Result.Succeeded, Run(model, new FrameCommand(), "W1"));

            List<string> members = Members(model.Doc);
            // Plates under and over the studs, the end studs and the studs every 400 mm between them.
            Assert.Contains("0,22.5 6000,22.5", members);
            // Plates are 45 deep: the bottom plate's axis is 22.5 above the base, and the top
            // plate's is 22.5 below the 2700 top, at 2677.5.
            Assert.Contains("0,2677.5 6000,2677.5", members);
            // From the end stud at 22.5 the studs go every 400. The positions 1622.5, 2022.5 and
            // 2422.5 are missing because they fall in the window, and the last stud sits 22.5 in
            // from the 6000 end.
            foreach (double x in new[] { 22.5, 422.5, 822.5, 1222.5, 2822.5, 3222.5, 3622.5, 4022.5, 4422.5, 4822.5, 5222.5, 5622.5, 5977.5 })
            {
                // Studs stand between the plates' faces, from 45 up to 2700 - 45 = 2655.
                Assert.Contains($"{x},45 {x},2655", members);
            }
            // The window (1400 to 2600, 900 to 2100): sill under it, header over it, trimmers beside it up to the
            // header and kings outside them from plate to plate; no stud stands in the opening.
            Assert.Contains("1400,877.5 2600,877.5", members);
            // The sill axis at 900 - 22.5 = 877.5 and the header axis at 2100 + 22.5 = 2122.5 put
            // both members' faces on the window's edges.
            Assert.Contains("1400,2122.5 2600,2122.5", members);
            // The default top support header lays no members: nothing spans the window under the top plate.
            Assert.DoesNotContain(members, m => m.EndsWith(",2510"));
            // The left trimmer's axis is at 1400 - 22.5, and it stops at the header's underside,
            // 2100.
            Assert.Contains("1377.5,45 1377.5,2100", members);
            // Under the sill a cripple from the bottom plate; nothing stands below the bottom plate.
            Assert.Contains("2000,45 2000,855", members);
            // Each end is checked for a Z of exactly 0; the bottom plate's own ends read ",22.5",
            // so only a member reaching below the plate would match.
            Assert.DoesNotContain(members, m => m.Split(' ').Any(p => p.EndsWith(",0")));
            // The left king stands 45 outside the trimmer, at 1377.5 - 45 = 1332.5, and runs plate
            // to plate.
            Assert.Contains("1332.5,45 1332.5,2655", members);
            // The right side mirrors it: the trimmer is at 2600 + 22.5 = 2622.5 and the king at
            // 2622.5 + 45 = 2667.5.
            Assert.Contains("2622.5,45 2622.5,2100", members);
            Assert.Contains("2667.5,45 2667.5,2655", members);
            // A full-height stud is one ending at 2655, which the header (2122.5) and cripples
            // (855) don't; none may have an X strictly inside 1400..2600.
            Assert.DoesNotContain(members, m => m.EndsWith(",2655") && double.Parse(m.Split(',')[0]) > 1400 && double.Parse(m.Split(',')[0]) < 2600);
            // The bottom trimmers stand under the sill's ends (1400 and 2600), against the trimmers, up to the sill.
            Assert.Contains("1422.5,45 1422.5,855", members);
            // Bottom trimmers sit 22.5 inside the opening's edges, at 1422.5 and 2577.5, and stop
            // at the sill's underside, 877.5 - 22.5 = 855.
            Assert.Contains("2577.5,45 2577.5,855", members);
            // No two members overlap: their boxes (45 wide about the axis) meet at most face to face.
            var boxes = members.Select(m => m.Split(' ', ',').Select(double.Parse).ToArray())
                .Select(p => p[0] == p[2] ? new[] { p[0] - 22.5, p[0] + 22.5, p[1], p[3] } : new[] { p[0], p[2], p[1] - 22.5, p[1] + 22.5 }).ToList();
            // A member with equal X ends is taken as vertical and widened 22.5 each side in X; any
            // other member is widened in Z. The tests are strict, so touching faces pass: stud
            // [0,45]x[45,2655] and plate [0,6000]x[0,45] meet at z = 45 without counting. Arrays
            // are compared by reference, so a duplicated member would still be caught.
            Assert.DoesNotContain(boxes, a => boxes.Any(b => a != b && a[0] < b[1] && b[0] < a[1] && a[2] < b[3] && b[2] < a[3]));
            // The frame is stored on the wall.
            var host = new FramingHost((Wall)model.Named["W1"]);
            // The stored frame is looked up through the wall's core layer, the same way the later
            // tests read it.
            Assert.NotNull(TotalFrameUtils.GetTotalFrameFromElement(host, host.ParentHost.GetCoreLayer(true)));
        }

        [Fact]
        public void NoggingsOfTheConfigurationAreLaidInARowBetweenTheStudsAndNotThroughTheWindow()
        {
            var model = new Model();
            SaveStudConfiguration(model.Doc);
            // The noggings are saved before framing, so the frame command runs with them set.
            SaveNoggingsFrom1200(model.Doc);

            Assert.Equal(Result.Succeeded, Run(model, new FrameCommand(), "W1"));
            // Noggings are horizontal, so both ends read ",1200"; studs and plates end at other
            // heights and drop out.
            List<string> row = Members(model.Doc).Where(m => m.EndsWith(",1200")).ToList();
            Assert.Contains("22.5,1200 422.5,1200", row);
            Assert.Contains("822.5,1200 1222.5,1200", row);
            Assert.Contains("5622.5,1200 5977.5,1200", row);
            // The window spans 1400..2600 across the 1200 row, so no nogging may start at its left
            // edge.
            Assert.DoesNotContain(row, m => m.StartsWith("1400,"));
        }

        [Fact]
        public void NoggingsJoinedToTheOpeningsInnerElementsEndAtTheKingsOfEveryWindowAlike()
        {
            var model = new Model();
            SaveStudConfiguration(model.Doc);
            var window = (FamilyInstance)model.Named["Window"];
            // A second window as the first (1400 to 2600, 900 to 2100): 3900 to 5100.
            using (var t = new Transaction(model.Doc, "Second window"))
            {
                t.Start();
                // The new window uses the first window's type and level and is hosted by W1 at
                // 4500 mm. Its sill is set to 900, so the two windows differ only in X.
                model.Doc.Create.NewFamilyInstance(new XYZ(4500 * Mm, 0, 0), window.Symbol, (Wall)model.Named["W1"], (Level)model.Doc.GetElement(window.LevelId),
                    StructuralType.NonStructural).get_Parameter(BuiltInParameter.INSTANCE_SILL_HEIGHT_PARAM).Set(900 * Mm);
                t.Commit();
            }
            // The noggings are persisted first. The tool flag is then set on the configuration
            // taken again from the cache and persisted, so both changes are saved.
            SaveNoggingsFrom1200(model.Doc);
            WallPlusConfigRepository repository = WallPlusConfigRepository.GetCachedConfigurationsRepository(true);
            FrameConfigurationInfo configuration = repository.GetDefaultConfig().Item;
            configuration.DefaultWallFrame.ToolsSettings.ConnectLongNoggingToInternalOpeningElement = true;
            repository.Persist(configuration, model.Doc, null);

            Assert.Equal(Result.Succeeded, Run(model, new FrameCommand(), "W1"));
            List<string> row = Members(model.Doc).Where(m => m.EndsWith(",1200")).ToList();
            // The row runs from the stud before each window to the window's left king, 67.5 mm outside it.
            Assert.Contains("1222.5,1200 1332.5,1200", row);
            // The second window's left edge is 3900, so its trimmer is at 3877.5 and its king at
            // 3877.5 - 45 = 3832.5. The row from the stud at 3622.5 stops there, as the first row
            // stops at 1332.5.
            Assert.Contains("3622.5,1200 3832.5,1200", row);
        }

        [Fact]
        public void OpeningBoundsOfTheBlockingThatOverlapAreJoinedWhateverTheirOrderInTheFrame()
        {
            // Builds one bound along X from millimetre positions and names its ends after it, so a
            // joined result shows which inputs it came from.
            LeftRightCureAndBounds<string> Bound(string name, double left, double right) =>
                new LeftRightCureAndBounds<string>(name + "L", name + "R", XYZ.BasisX, new XYZ(left * Mm, 0, 0), new XYZ(right * Mm, 0, 0));
            // A (0 to 1000) and C (800 to 2000) overlap; B (3000 to 4000) stands apart but comes between them.
            var joined = LeftRightCureAndBoundsJoiner<string>.Join(new List<LeftRightCureAndBounds<string>> { Bound("A", 0, 1000), Bound("B", 3000, 4000), Bound("C", 800, 2000) },
                XYZ.BasisX, 100 * Mm);
            // A and C merge into one bound from A's left end to C's right end, 0 to 2000. B stays
            // alone, even though it comes between them in the input list.
            Assert.Equal(new[] { "AL CR", "BL BR" }, joined.Select(x => x.Left + " " + x.Right));
        }

        [Fact]
        public void FrameMarksItsMembersModulesWithTheWallsMarkAndTheirFmFlagsFollow()
        {
            var model = new Model();
            SaveStudConfiguration(model.Doc);
            using (var t = new Transaction(model.Doc, "Mark"))
            {
                t.Start();
                // The wall's Mark is set before framing, and the module marks checked below carry
                // it.
                model.Named["W1"].get_Parameter(BuiltInParameter.ALL_MODEL_MARK).Set("W1");
                t.Commit();
            }
            Assert.Equal(Result.Succeeded, Run(model, new FrameCommand(), "W1"));

            // The studs are the wall's module, each frame end a module of its own: its join (free at the start, L with
            // W2 at the end), its side, the wall.
            string Module(string start) => Member(model.Doc, start).LookupParameter("FM Module Mark").AsString();
            // The inner stud at 422.5 gets the wall's mark alone, while the end studs at 22.5 and
            // 5977.5 each get a prefixed module.
            Assert.Equal("W1", Module("422.5,45"));
            Assert.Equal("F L W1", Module("22.5,45"));
            Assert.Equal("LI R W1", Module("5977.5,45"));

            // The frame numbers its modules, so a member whose segment says its start meets a plate, as the
            // nogging updater writes it, gets the flag.
            var host = new FramingHost((Wall)model.Named["W1"]);
            TotalFrame frame = TotalFrameUtils.GetTotalFrameFromElement(host, host.ParentHost.GetCoreLayer(true));
            FamilyInstance member = Member(model.Doc, "422.5,45");
            var segment = new HorizontalFrameSegment();
            // Only FM_START is set on the segment, which is the flag the assertion reads back from
            // the member.
            segment.SetSetting(GLOBAL_PARAMETERS.FM_START, true);
            using (var t = new Transaction(model.Doc, "FM"))
            {
                t.Start();
                // Writing member parameters needs an open transaction, hence the one around this
                // call.
                NoggingUpdaterUtils.SetAdditionalParameters(frame, segment, member, false);
                t.Commit();
            }
            // The flag is stored as an integer parameter, 1 for the segment's true setting.
            Assert.Equal(1, member.LookupParameter(GLOBAL_PARAMETERS.FM_START).AsInteger());
        }

        [Fact]
        public void ATrimmerOverAnotherWindowConnectsToItsTrimmerAndOneOnTheBottomPlateToNoOtherOpening()
        {
            var model = new Model();
            SaveStudConfiguration(model.Doc);
            var window = (FamilyInstance)model.Named["Window"];
            // The window (1400 to 2600) 100 to 1300 high and another as wide 1500 to 2100 high above it.
            using (var t = new Transaction(model.Doc, "Window above"))
            {
                t.Start();
                // The first window's sill drops to 100, so with its 1200 height it spans 100 to
                // 1300 and leaves room for the upper window from 1500.
                window.get_Parameter(BuiltInParameter.INSTANCE_SILL_HEIGHT_PARAM).Set(100 * Mm);
                // A duplicate type lets the upper window be 600 high without changing the lower
                // window's type.
                var small = (FamilySymbol)window.Symbol.Duplicate("1200 x 600");
                small.get_Parameter(BuiltInParameter.FAMILY_HEIGHT_PARAM).Set(600 * Mm);
                // A new family type has to be active before an instance of it can be placed.
                small.Activate();
                model.Doc.Create.NewFamilyInstance(new XYZ(2000 * Mm, 0, 0), small, (Wall)model.Named["W1"], (Level)model.Doc.GetElement(window.LevelId),
                    StructuralType.NonStructural).get_Parameter(BuiltInParameter.INSTANCE_SILL_HEIGHT_PARAM).Set(1500 * Mm);
                t.Commit();
            }
            // The command's result is not asserted; the test inspects the stored frame instead.
            Run(model, new FrameCommand(), "W1");
            var host = new FramingHost((Wall)model.Named["W1"]);
            TotalFrame frame = TotalFrameUtils.GetTotalFrameFromElement(host, host.ParentHost.GetCoreLayer(true));

            // The bottom end of each window's left trimmer is checked as the trimmer's connection below is.
            var checks = frame.FrameOpenings.Select(o =>
            {
                // Of each opening's trimmers, the one whose first end has the smallest X is taken
                // as the left one.
                Curve trimmer = o.GetTrimerBeams(model.Doc).Select(x => ((LocationCurve)x.Location).Curve).OrderBy(x => x.GetEndPoint(0).X).First();
                // The trimmer's lower end, whichever way the curve runs, is the point checked
                // against the bottom plates.
                XYZ start = trimmer.GetEndPoint(0).Z < trimmer.GetEndPoint(1).Z ? trimmer.GetEndPoint(0) : trimmer.GetEndPoint(1);
                // Each check keeps its point's height, so after sorting the lower window can be
                // told from the upper one.
                return (Z: start.Z, Opening: o, Connection: new TrimmerConnectionAnalyzer().CheckConnectionWithBottomPlates(frame, null, model.Doc, null, null, start, false, o.OpeningInfo.OpeningUID));
            }).OrderBy(x => x.Z).ToList();
            // After sorting by Z, the first check belongs to the lower window, whose trimmer
            // starts on the bottom plate; the second belongs to the upper window, whose trimmer
            // starts above the lower window.
            Assert.False(checks[0].Connection.ConnectsToOtherOpeningAboveOpeningElement);
            Assert.True(checks[1].Connection.ConnectsToOtherOpeningAboveOpeningElement);
            // The member the upper trimmer connects to must be one of the lower window's own
            // trimmers, matched by element id.
            Assert.Contains(checks[0].Opening.GetTrimerBeams(model.Doc), x => x.Id == checks[1].Connection.ConnectsTo.Id);
        }

        [Fact]
        public void UpdateFrameCommandRefitsTheWindowMembersAfterTheWindowMoves()
        {
            var model = new Model();
            SaveStudConfiguration(model.Doc);
            Run(model, new FrameCommand(), "W1");
            using (var move = new Transaction(model.Doc, "Move"))
            {
                move.Start();
                // Moves the window 1000 mm along the wall after framing, from 1400..2600 to
                // 2400..3600.
                ElementTransformUtils.MoveElement(model.Doc, model.Named["Window"].Id, new XYZ(1000 * Mm, 0, 0));
                move.Commit();
            }

            // W1 is picked again, so the update works on that wall's stored frame.
            Assert.Equal(Result.Succeeded, Run(model, new UpdateFrameCommand(), "W1"));
            List<string> members = Members(model.Doc);
            // The sill and header follow the window to 2400..3600 at their former heights.
            Assert.Contains("2400,877.5 3600,877.5", members);
            Assert.Contains("2400,2122.5 3600,2122.5", members);
            // The new left king is at 2400 - 22.5 - 45 = 2332.5. On the right, the trimmer takes
            // 3600 + 22.5 = 3622.5, where a full stud stood before the move.
            Assert.Contains("2332.5,45 2332.5,2655", members);
            Assert.Contains("3622.5,45 3622.5,2100", members);
            Assert.Contains("3667.5,45 3667.5,2655", members);
            Assert.DoesNotContain("1400,877.5 2600,877.5", members);
            // Full studs such as 2822.5 and 3222.5, which now fall in the opening, must be gone.
            Assert.DoesNotContain(members, m => m.EndsWith(",2655") && double.Parse(m.Split(',')[0]) > 2400 && double.Parse(m.Split(',')[0]) < 3600);
            // The stud at 1222.5, left of both the old and the new window, stays full height.
            Assert.Contains("1222.5,45 1222.5,2655", members);
        }

        [Fact]
        public void ResetFrameCommandReframesWithTheConfigurationAsSavedNow()
        {
            var model = new Model();
            SaveStudConfiguration(model.Doc);
            Run(model, new FrameCommand(), "W1");
            WallPlusConfigRepository repository = WallPlusConfigRepository.GetCachedConfigurationsRepository(true);
            FrameConfigurationInfo configuration = repository.GetDefaultConfig().Item;
            // SPLM is changed after the first framing, so the existing frame still has 400 spacing
            // when the reset runs.
            configuration.DefaultVerticalStudsInfo.SPLM = 600 * Mm;
            repository.Persist(configuration, model.Doc, null);

            // The reset works on the walls selected beforehand.
            model.UiApp.ActiveUIDocument.Selection.SetElementIds(new List<ElementId> { model.Named["W1"].Id });
            // With no picks, Run still clears the queues and queues an empty multi-pick; the
            // command works from the selection set just above.
            Assert.Equal(Result.Succeeded, Run(model, new ResetFrameCommand()));
            List<string> members = Members(model.Doc);
            // With the new value, the second stud moves from 22.5 + 400 = 422.5 to 22.5 + 600 =
            // 622.5.
            Assert.Contains("622.5,45 622.5,2655", members);
            Assert.DoesNotContain("422.5,45 422.5,2655", members);
        }

        [Fact]
        public void DeleteFrameCommandRemovesTheMembersAndTheStoredFrame()
        {
            var model = new Model();
            SaveStudConfiguration(model.Doc);
            Run(model, new FrameCommand(), "W1");

            Assert.Equal(Result.Succeeded, Run(model, new DeleteFrameCommand(), "W1"));
            Assert.Empty(Members(model.Doc));
            var host = new FramingHost((Wall)model.Named["W1"]);
            // Read the same way the other tests read it, the stored frame now comes back null.
            Assert.Null(TotalFrameUtils.GetTotalFrameFromElement(host, host.ParentHost.GetCoreLayer(true)));
        }

        private static double Turn(FamilyInstance member)
        {
            // The member's cross-section rotation in radians; two studs facing opposite ways
            // differ by pi.
            return member.get_Parameter(BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE).AsDouble();
        }

        [Fact]
        public void FlipStudCommandTurnsThePickedStudHalfATurnAgainstItsNeighboursAndAnUpdateKeepsIt()
        {
            var model = new Model();
            SaveStudConfiguration(model.Doc);
            Run(model, new FrameCommand(), "W1");
            // The stud is added to Named so that Run can pick it by name, as it picks walls.
            model.Named["stud"] = Member(model.Doc, "422.5,45");

            Assert.Equal(Result.Succeeded, Run(model, new FlipStudCommand(), "stud"));
            // The flipped stud at 422.5 and its neighbour at 822.5 must differ by pi, compared to
            // 6 decimals.
            Assert.Equal(Math.PI, Math.Abs(Turn(Member(model.Doc, "422.5,45")) - Turn(Member(model.Doc, "822.5,45"))), 6);

            // The frame's update keeps the flip.
            Assert.Equal(Result.Succeeded, Run(model, new UpdateFrameCommand(), "W1"));
            Assert.Equal(Math.PI, Math.Abs(Turn(Member(model.Doc, "422.5,45")) - Turn(Member(model.Doc, "822.5,45"))), 6);

            // Flipped a second time, the stud faces as its neighbours do again, and the update keeps it so.
            model.Named["stud"] = Member(model.Doc, "422.5,45");
            // Named was refreshed just before this flip with the member now at 422.5, so the flip
            // acts on what the update left there.
            Assert.Equal(Result.Succeeded, Run(model, new FlipStudCommand(), "stud"));
            // The cosine of the difference is 1 for both 0 and a full turn, so this only asks that
            // the two studs face the same way.
            Assert.Equal(1, Math.Cos(Turn(Member(model.Doc, "422.5,45")) - Turn(Member(model.Doc, "822.5,45"))), 6);
            Assert.Equal(Result.Succeeded, Run(model, new UpdateFrameCommand(), "W1"));
            Assert.Equal(1, Math.Cos(Turn(Member(model.Doc, "422.5,45")) - Turn(Member(model.Doc, "822.5,45"))), 6);
        }

        [Fact]
        public void TrimExtendCommandTrimsTheClickedEndOfAStudToTheSillLine()
        {
            var model = new Model();
            SaveStudConfiguration(model.Doc);
            Run(model, new FrameCommand(), "W1");
            model.Named["sill"] = Member(model.Doc, "1400,877.5");
            model.Named["stud"] = Member(model.Doc, "422.5,45");
            // Pick points are used in the order queued. The first is the origin, and the second
            // lies on the stud at 422.5, 2000 mm up, above the sill line.
            model.UiApp.ActiveUIDocument.Selection.QueuedPickPoints.Enqueue(XYZ.Zero);
            model.UiApp.ActiveUIDocument.Selection.QueuedPickPoints.Enqueue(new XYZ(422.5 * Mm, 0, 2000 * Mm));

            Assert.Equal(Result.Succeeded, Run(model, new TrimExtendCommand(), "sill", "stud"));
            // The stud's clicked upper end is cut from 2655 down to the sill's axis height, 877.5,
            // although the stud stands outside the window.
            Assert.Contains("422.5,45 422.5,877.5", Members(model.Doc));
        }

        [Fact]
        public void AnalyticalLinesCommandPutsTheLineOfAStudMovedOffTheFrameBackOnTheFramePlane()
        {
            var model = new Model();
            SaveStudConfiguration(model.Doc);
            Run(model, new FrameCommand(), "W1");
            FamilyInstance stud = Member(model.Doc, "422.5,45");
            using (var move = new Transaction(model.Doc, "Move"))
            {
                move.Start();
                // Moves the stud 20 mm across the wall, out of the frame's plane.
                ElementTransformUtils.MoveElement(model.Doc, stud.Id, new XYZ(0, 20 * Mm, 0));
                move.Commit();
            }

            Assert.Equal(Result.Succeeded, Run(model, new AnalyticalLinesCommand(), "W1"));
            Curve line = stud.GetAnalyticalModel().GetCurve();
            // The analytical line returns to Y = -0.5 mm, the plane the stud stood on before the
            // move.
            Assert.Equal(-0.5, line.GetEndPoint(0).Y / Mm, 6);
            Assert.Equal(-0.5, line.GetEndPoint(1).Y / Mm, 6);
            // The physical member is not moved back: its location stays at -0.5 + 20 = 19.5.
            Assert.Equal(19.5, ((LocationCurve)stud.Location).Curve.GetEndPoint(0).Y / Mm, 6);
            // An unmoved stud is left with no analytical offset.
            Assert.True(Member(model.Doc, "822.5,45").GetAnalyticalModel().GetOffset(AnalyticalElementSelector.Whole).IsZeroLength());
        }

        [Fact]
        public void PlatesLongerThanAllowedAreSplitAtTheLastStudWithinTheLengthAndTheUpdateBuildsThemInPieces()
        {
            var model = new Model();
            SaveStudConfiguration(model.Doc);
            Run(model, new FrameCommand(), "W1");
            var host = new FramingHost((Wall)model.Named["W1"]);
            TotalFrame frame = TotalFrameUtils.GetTotalFrameFromElement(host, host.ParentHost.GetCoreLayer(true));
            var manager = WallFramingManager.GetFrameManager(host, frame);

            List<SegmentSplitInfo> splits = new AutoPlateSplitter(manager, new AutoSplitPlateData { MaxPlateLength = 2500 * Mm })
                .CalculateAutoSplitsOfPlates();
            // The pieces 0..1222.5, 1222.5..3622.5 and 3622.5..6000 are 1222.5, 2400 and 2377.5
            // long, each within the 2500 limit.
            Assert.Equal(new[] { 1222.5, 3622.5 }, splits.Select(x => Math.Round(x.SplitPlane.FramePlane.Origin.X / Mm, 1)));
            // Each split cuts both top and bottom plates; the two settings print as "True" and are
            // joined so they compare as one string.
            Assert.All(splits, x => Assert.Equal("TrueTrue", x.GetSetting(SettingsConstants.SplitTop) + x.GetSetting(SettingsConstants.SplitBottom)));
            // The splits take effect only once they are added to the frame and its updater runs
            // inside a transaction.
            frame.SplitsOfFrame.AddRange(splits);
            using (var t = new Transaction(model.Doc, "Split"))
            {
                t.Start();
                FramingUpdater.GetUpdaterForFrame(host, frame).UpdateFrame(frame);
                t.Commit();
            }
            List<string> members = Members(model.Doc);
            foreach (string z in new[] { "22.5", "2677.5" })
            {
                // Both the bottom (22.5) and top (2677.5) plates come out in three pieces that
                // meet at the splits.
                Assert.Contains($"0,{z} 1222.5,{z}", members);
                Assert.Contains($"1222.5,{z} 3622.5,{z}", members);
                Assert.Contains($"3622.5,{z} 6000,{z}", members);
            }
            // The splits are stored with the frame, their planes with them.
            TotalFrame stored = TotalFrameUtils.GetTotalFrameFromElement(host, host.ParentHost.GetCoreLayer(true));
            // The positions are sorted before comparing, so only the set of stored splits is
            // asserted, not their order.
            Assert.Equal(new[] { 1222.5, 3622.5 }, stored.SplitsOfFrame.Splits.Select(x => Math.Round(x.SplitPlane.FramePlane.Origin.X / Mm, 1)).OrderBy(x => x));

            // A T join's split of every plate at 3000 cuts the middle piece in two: the first half still starts at
            // the plate split before it.
            var tJoin = new SegmentSplitInfo
            {
                SplitReason = SplitReasons.TJoin,
                SplitPlateType = SplitPlateTypes.All,
                SplitPlane = new FrameDatumPlane(host, PlaneUtils.NewPlane(XYZ.BasisX, new XYZ(3000 * Mm, 0, 0)))
            };
            // The settings are added by hand, with SplitTop and SplitBottom set as the auto
            // splitter's own splits carry them.
            tJoin.Settings.Add(SettingsConstants.PlateNumber, -99);
            tJoin.Settings.Add(SettingsConstants.SplitTop, true);
            tJoin.Settings.Add(SettingsConstants.SplitBottom, true);
            // The T join is added to the splits already on the frame, so the update sees the plate
            // splits and the T join together.
            frame.SplitsOfFrame.AddRange(new[] { tJoin });
            using (var t = new Transaction(model.Doc, "T split"))
            {
                t.Start();
                FramingUpdater.GetUpdaterForFrame(host, frame).UpdateFrame(frame);
                t.Commit();
            }
            members = Members(model.Doc);
            foreach (string z in new[] { "22.5", "2677.5" })
            {
                // The middle piece 1222.5..3622.5 is cut at 3000 into 1222.5..3000 and
                // 3000..3622.5.
                Assert.Contains($"1222.5,{z} 3000,{z}", members);
                Assert.Contains($"3000,{z} 3622.5,{z}", members);
                // No piece runs from the wall's start to 3000, so the earlier split at 1222.5
                // still holds.
                Assert.DoesNotContain($"0,{z} 3000,{z}", members);
            }
        }
    }
}
