/*
 * Checks the CNC export on a built test model. Each test builds a Model, wraps its document in a
 * FrameAnalyzerConfiguration through Config, and parses hosts into ParsedHost frames with Frame,
 * which start without layers. Member places stud-family members for the tests to add to layers.
 * The test then runs a folder creator, part provider, format writer or trimmer and checks the
 * objects or files produced. Lengths are written in millimetres and turned into model feet by Mm.
 * The command tests first call SaveDefaultConfiguration, which sets the static Core.SawType, then
 * Export, which queues the machine answer and host picks, runs ExportToCncCommand.Export and
 * restores Core.SawType, so those calls must come in that order.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BTLxXml;
using MideLia.CncUtils.ExportDestination.Model;
using MideLia.CncWood.BuisnessLogic.CncDataFormat.Implementations.WupMachine;
using MideLia.CncWood.BuisnessLogic.CncDataFormat.Implementations;
using MideLia.CncWood;
using MideLia.CncWood.Commands;
using MideLia.CncWood.ExporterConfiguration;
using MideLia.CncWood.FileNamings;
using MideLia.CncWood.Service.CncDataFormat.Implementations.Btlx;
using MideLia.CncWood.Service.CncDataFormat;
using MideLia.CncWood.Service.Frame.LayeredFrame.Parsed;
using MideLia.CncWood.Service.Frame;
using MideLia.CompoundStructureExtensions.Utilities;
using MideLia.ElementExtentions;
using MideLia.ElementExtentions.StorageClasses.CNC.DataClasses;
using MideLia.GeometryAnalyzer.Analyzers;
using MideLia.GeometryAnalyzer.Enums;
using MideLia.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using MideLia.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using MideLia.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using MideLia.GeometryAnalyzer.ValueObjects;
using MideLia.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using MideLia.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using MideLia.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using MideLia.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem.CNCItems;
using MideLia.Revit.FramingExtensions4D.Classes.Library;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Commands;
using MideLia.Utilities.AppDomainUtils;
using Xunit;

namespace MideLia.Tests
{
    /// <summary>Job 15: CNC export of frames (CDT v4, BTLx parts, WUP trimming, folders and file names).</summary>
    public class CncExportTests : OwnSettingsFolderTests
    {
        /// <summary>
        /// Each call builds new objects (a fresh export configuration over a new UIDocument of doc,
        /// plus default marking and advanced settings), so one test can hold two independent
        /// configurations, as the trimmer test does.
        /// </summary>
        private static FrameAnalyzerConfiguration Config(Document doc)
        {
            return new FrameAnalyzerConfiguration(new ExportConfiguration { DocH = new DocumentContainer(new UIDocument(doc)) },
                new MarkingConfigVM(), new AdvancedConfigVM());
        }

        /// <summary>
        /// Saves the model as House.rvt in a new GUID-named folder, so every test gets its own
        /// project folder and the export folders made beside it cannot collide between tests.
        /// </summary>
        private static string SavedProject(Model model)
        {
            var folder = Path.Combine(ApplicationData.GetApplicationData(), "cnc-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            model.Doc.SaveAs(Path.Combine(folder, "House.rvt"));
            return folder;
        }

        /// <summary>
        /// Two Create calls with the same host type and configuration must give two distinct
        /// folders, both existing and both directly in the project folder, with names starting
        /// House_ and then the host type. The BTL name joins the hosts' element ids with
        /// underscores in the order given: ids 101 and 102 would give 101_102.btl.
        /// </summary>
        [Fact]
        public void ExportFoldersAreMadeBesideTheProjectAndFilesNamedAfterTheirFrames()
        {
            var model = new Model();
            var folder = SavedProject(model);
            var docH = new DocumentContainer(model.UiApp);
            var config = Config(model.Doc);

            var wup = new FolderCreatorWup(docH, HostType.Wall, config).Create();
            var wup2 = new FolderCreatorWup(docH, HostType.Wall, config).Create();

            Assert.Equal(folder, Path.GetDirectoryName(wup));
            Assert.StartsWith("House_Wall_", Path.GetFileName(wup));
            Assert.True(Directory.Exists(wup) && Directory.Exists(wup2));
            Assert.NotEqual(wup, wup2);

            var provider = new FileNameProviderBtl(new NameProviderCnc(config.ExportConfig));
            // The frames carry no layers or members; only their hosts take part in the name.
            var frames = new[] { "W1", "W2" }.Select(n => (IParsedHost)Frame(model.Named[n], config)).ToList();
            Assert.Equal(model.Named["W1"].Id + "_" + model.Named["W2"].Id + ".btl", provider.GenerateFileName(frames));
        }

        /// <summary>
        /// A 3000 mm plate with a pi/4 start cut and a pi/2 end cut must become one part 3000 long
        /// on layer 1. It must have two JackRafterCut processings, start then end, with angles in
        /// degrees (pi/4 gives 45, pi/2 gives 90), and the end cut at StartX 3000.
        /// </summary>
        [Fact]
        public void ABeamBecomesABtlxPartWithItsCutsAsProcessings()
        {
            var model = new Model();
            var config = Config(model.Doc);
            var frame = Frame(model.Named["W1"], config);
            var plate = Member(model, frame, new XYZ(0, 0, 0), new XYZ(Mm(3000), 0, 0));
            plate.Cuts.Add(new MachineOperation { Position = CutPosition.Start1, Angle = Math.PI / 4 });
            plate.Cuts.Add(new MachineOperation { Position = CutPosition.End1, Angle = Math.PI / 2, DistanceFromStart1 = Mm(3000) });
            // The part's Layer is expected to equal this layer number, 1.
            var layer = new ParsedLayerFrame(1, null, new List<IParsedBeamWithCuts> { plate });

            var part = new BeamAsPartProvider(new DocumentContainer(model.UiApp), new BtlxCutsManager(new DocumentContainer(model.UiApp)))
                .Provide(new BeamAsPartProviderArgs(frame, layer, plate));

            Assert.NotNull(part);
            Assert.Equal(3000, part.Length, 3);
            Assert.Equal(1, part.Layer);
            var cuts = part.Processings.Items.OfType<JackRafterCutType>().ToList();
            Assert.Equal(new[] { BTLxXml.OrientationType.start, BTLxXml.OrientationType.end }, cuts.Select(c => c.Orientation).ToArray());
            Assert.Equal(new[] { 45.0, 90.0 }, cuts.Select(c => c.Angle).ToArray());
            Assert.Equal(3000, cuts[1].StartX, 3);
        }

        /// <summary>
        /// A cone of pi/6 (30 degrees) must be written as a ConeAngle of 15, half the cone. This
        /// holds for both the CLT and the notched mortise kind.
        /// </summary>
        [Fact]
        public void ADovetailMortiseOfAnyKindIsWrittenWithHalfItsConeAsItsTenonIs()
        {
            var model = new Model();
            var frame = Frame(model.Named["W1"], Config(model.Doc));
            var plate = Member(model, frame, new XYZ(0, 0, 0), new XYZ(Mm(3000), 0, 0));
            plate.Cuts.Add(new DovetailMortise(CutType.DovetailMortiseCLT) { Position = CutPosition.Side1, DistanceFromStart1 = Mm(1000), Cone = Math.PI / 6 });
            plate.Cuts.Add(new DovetailMortise(CutType.DovetailMortiseNotched) { Position = CutPosition.Side1, DistanceFromStart1 = Mm(2000), Cone = Math.PI / 6 });

            var part = new BeamAsPartProvider(new DocumentContainer(model.UiApp), new BtlxCutsManager(new DocumentContainer(model.UiApp)))
                .Provide(new BeamAsPartProviderArgs(frame, new ParsedLayerFrame(1, null, null), plate));

            Assert.Equal(new[] { 15.0, 15.0 }, part.Processings.Items.OfType<DovetailMortiseType>().Select(m => m.ConeAngle));
        }

        /// <summary>
        /// Seat cuts on Side1 and Side3 centred at the same 1000 mm must merge into one
        /// LogHouseJoint that follows the other processings. Each seat starts 50 mm before its
        /// centre, so the joint's StartX is 1000 - 50 = 950, with depth 20 and length 100 on both
        /// sides.
        /// </summary>
        [Fact]
        public void SeatCutsFacingEachOtherAtOnePlaceBecomeOneLogHouseJointAfterTheOtherCuts()
        {
            var model = new Model();
            var frame = Frame(model.Named["W1"], Config(model.Doc));
            var plate = Member(model, frame, new XYZ(0, 0, 0), new XYZ(Mm(3000), 0, 0));
            // A seat on the given side centred at centre mm. It begins 50 mm earlier, runs 100 mm
            // and is 20 mm deep, square in angle and rotation. It has one empty cut face.
            Func<CutPosition, double, SeatCut> seat = (side, centre) => new SeatCut(CutType.Seet)
            {
                Position = side, DistanceFromStartByCenter = Mm(centre), DistanceFromStart1 = Mm(centre - 50), CutLenght = Mm(100),
                CutDepth = Mm(20), Angle = Math.PI / 2, RotationAngle = Math.PI / 2, CutData = new CutData { CutFaces = new List<CutFace> { new CutFace() } }
            };
            // The end cut is listed after the seats, yet its jack rafter cut is expected first
            // among the processings.
            plate.Cuts.AddRange(new ICut[]
            {
                seat(CutPosition.Side1, 1000), seat(CutPosition.Side3, 1000), seat(CutPosition.Side1, 2000),
                new MachineOperation { Position = CutPosition.End1, Angle = Math.PI / 2, DistanceFromStart1 = Mm(3000) }
            });

            var part = new BeamAsPartProvider(new DocumentContainer(model.UiApp), new BtlxCutsManager(new DocumentContainer(model.UiApp)))
                .Provide(new BeamAsPartProviderArgs(frame, new ParsedLayerFrame(1, null, null), plate));

            // The lone seat cut at 2000 mm has no processing of its own.
            var processings = part.Processings.Items.Where(p => !(p is TextType)).ToList();
            // Text processings were filtered out, so only the end cut and the merged joint remain.
            Assert.Equal(2, processings.Count);
            Assert.IsType<JackRafterCutType>(processings[0]);
            var joint = Assert.IsType<LogHouseJointType>(processings[1]);
            Assert.Equal(950, joint.StartX, 3);
            Assert.Equal(new[] { 20.0, 100, 20, 100 }, new[] { joint.DepthRefSide, joint.LengthRefSide, joint.DepthOppSide, joint.LengthOppSide });
        }

        /// <summary>
        /// With no joining parameter each frame is written to a file named after its id. With
        /// Comments, both walls hold Station A and share one id1_id2.btl file. Either way the two
        /// members make two Part elements in total.
        /// </summary>
        [Theory]
        [InlineData("")]
        [InlineData("Comments")]
        public void BtlxFilesHoldTheFramesPartsAndFramesOfOneStationShareAFile(string joinedByParameter)
        {
            var model = new Model();
            var folder = SavedProject(model);
            var docH = new DocumentContainer(model.UiApp);
            var config = Config(model.Doc);
            config.ExportConfig.AssemblyStationConfig.JoinedFileNameParameter = joinedByParameter;
            var frames = new[] { "W1", "W2" }.Select(name =>
            {
                var frame = Frame(model.Named[name], config);
                // The parameter is changed inside a transaction. Both walls get the same value, so
                // joining by Comments puts them together.
                using (var t = new Transaction(model.Doc, "station"))
                {
                    t.Start();
                    model.Named[name].LookupParameter("Comments").Set("Station A");
                    t.Commit();
                }
                // One vertical 2400 mm member per frame in layer 1, hence two parts expected
                // overall.
                var beam = Member(model, frame, XYZ.Zero, new XYZ(0, 0, Mm(2400)));
                frame.Layers.Add(new ParsedLayerFrame(1, null, new List<IParsedBeamWithCuts> { beam }));
                return (IParsedHost)frame;
            }).ToList();
            // The provider's lambdas build the name provider and folder creator from the
            // configuration they receive. Both frames share one configuration, which matches the
            // single export folder expected below.
            var btlx = new BtlxFormat(docH, new FileNameAndFolderCachedProvider(c => new FileNameProviderBtl(new NameProviderCnc(c.ExportConfig)),
                c => new FolderCreatorWup(docH, HostType.Wall, c)), new BeamAsPartProvider(docH, new BtlxCutsManager(docH)));

            Assert.True(btlx.FormatDataForPersistance(frames));
            Assert.True(btlx.PersistData());

            // Frames of one configuration go to one export folder.
            var files = Directory.GetFiles(Directory.GetDirectories(folder).Single(), "*.btl").Select(Path.GetFileName).OrderBy(f => f).ToList();
            string w1 = model.Named["W1"].Id.ToString(), w2 = model.Named["W2"].Id.ToString();
            Assert.Equal(joinedByParameter == "" ? new[] { w1 + ".btl", w2 + ".btl" } : new[] { w1 + "_" + w2 + ".btl" }, files);
            var parts = Directory.GetFiles(folder, "*.btl", SearchOption.AllDirectories)
                .Sum(f => System.Xml.Linq.XDocument.Load(f).Descendants(System.Xml.Linq.XName.Get("Part", BtlxFormat.BtlxNamespace)).Count());
            Assert.Equal(2, parts);
        }

        /// <summary>
        /// W1's frame gets bottom and top plates and one stud in main frame layer 1. It may be
        /// preceded by an empty secondary frame layer, and it is followed by a sheathing layer with
        /// one board. The stud line expected unrotated is ST, length 2610, section 45 by 145,
        /// position 0:45. Turned, the position becomes 45:5955, that is 45 from the old bottom and
        /// 6000 - 45 from the old right side.
        /// </summary>
        [Theory]
        [InlineData(false, "ST:2610:45:145:0:45:12.5:", false)]
        [InlineData(true, "ST:2610:45:145:45:5955:12.5:", false)]
        [InlineData(false, "ST:2610:45:145:0:45:12.5:", true)]
        public void Cdt4FormatWritesTheCdtFileOfAParsedFrame(bool rotated, string stud, bool emptySecondaryFrameFirst)
        {
            var model = new Model();
            var folder = SavedProject(model);
            var docH = new DocumentContainer(model.UiApp);
            var frame = Frame(model.Named["W1"], Config(model.Doc));
            // Turned 90 degrees clockwise, points are measured from the old bottom and the old right side.
            frame.Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportRotated90Clocwise = rotated;
            // Plates are centred 22.5 mm, half their 45 mm section, from each edge: the bottom
            // spans 0 to 45 and the top 2655 to 2700. The stud centred at x 22.5 runs between
            // them, 2655 - 45 = 2610 long.
            var beams = new List<IParsedBeamWithCuts>
            {
                Member(model, frame, new XYZ(0, 0, Mm(22.5)), new XYZ(Mm(6000), 0, Mm(22.5)), true),
                Member(model, frame, new XYZ(0, 0, Mm(2677.5)), new XYZ(Mm(6000), 0, Mm(2677.5)), true),
                Member(model, frame, new XYZ(Mm(22.5), 0, Mm(45)), new XYZ(Mm(22.5), 0, Mm(2655))),
            };
            // Index 1 of the wall's layers is taken as the core (145 mm). Index 0, used for the
            // secondary frame and the sheathing, is the outer board.
            var core = ((HostObject)model.Named["W1"]).GetAllLayers()[1];
            if (emptySecondaryFrameFirst)
            {
                // A secondary frame layer with no members is left empty, and the layers after it are still written.
                frame.Layers.Add(new ParsedLayerFrame(0, new List<ParsedSubLayer>
                {
                    new ParsedSubLayer(LayerDesignationType.SecondaryFrame, frame.BP.Front, ((HostObject)model.Named["W1"]).GetAllLayers()[0], null)
                }, new List<IParsedBeamWithCuts>()));
            }
            frame.Layers.Add(new ParsedLayerFrame(1, new List<ParsedSubLayer>
            {
                new ParsedSubLayer(LayerDesignationType.MainFrame, frame.BP.Back, core, null)
            }, beams));
            // A board of the exterior sheathing is nailed from outside: its nailing lines are tagged NLO.
            frame.Layers.Add(new ParsedLayerFrame(2, new List<ParsedSubLayer>
            {
                new ParsedSubLayer(LayerDesignationType.Sheathing, frame.BP.Front, ((HostObject)model.Named["W1"]).GetAllLayers()[0], null)
            }, new List<IParsedBeamWithCuts> { Member(model, frame, new XYZ(Mm(3000), frame.BP.Front.Origin.Y, Mm(45)), new XYZ(Mm(3000), frame.BP.Front.Origin.Y, Mm(2655))) }));
            // The BTL name provider with its extension set to .cdt, so the file is named <id>.cdt.
            var files = new FileNameAndFolderCachedProvider(c => new FileNameProviderBtl(new NameProviderCnc(c.ExportConfig)) { FileExtention = ".cdt" },
                c => new FolderCreatorWup(docH, HostType.Wall, c));
            var cdt = new Cdt4Format(docH, files);

            Assert.True(cdt.FormatDataForPersistance(new List<IParsedHost> { frame }));
            Assert.True(cdt.PersistData());

            var file = Directory.GetFiles(folder, "*.cdt", SearchOption.AllDirectories).Single();
            Assert.Equal(model.Named["W1"].Id + ".cdt", Path.GetFileName(file));
            var lines = File.ReadAllLines(file);
            Assert.Equal("VERSION:4.0;", lines[0]);
            Assert.Contains("ELD:EXTERIOR;", lines);
            // Length 6000, height 2700 (the top plate's 2677.5 + 22.5) and thickness 170 (13 + 145
            // + 12 of W1's layers).
            Assert.Contains("ELM: 6000: 2700: 170: 1: 6000: 2700: 170;", lines);
            // Member lines are taken between the <FRM> and </FRM> markers. Only their leading
            // fields are compared below, so later fields may differ.
            var members = lines.SkipWhile(l => l != "TXT:<FRM>;").Skip(1).TakeWhile(l => l != "TXT:</FRM>;").ToList();
            // The stud is the last member line. Its first seven fields are checked against the
            // InlineData row.
            Assert.Equal(stud, members.Select(l => string.Join(":", l.Split(':').Take(7)) + ":").Last());
            if (!rotated)
            {
                // Plates are placed by their lower edge, 22.5 mm below their lines: the bottom at
                // 0 and the top at 2677.5 - 22.5 = 2655.
                Assert.Equal(new[] { "BS:6000:45:145:0:0:", "TS:6000:45:145:0:2655:" },
                    members.Take(2).Select(l => string.Join(":", l.Split(':').Take(6)) + ":"));
            }
            Assert.Equal("EOF;", lines.Last());
            // Exactly one nailing marker in the whole file, NLO from the sheathing. The empty
            // secondary frame layer adds none.
            Assert.Equal(new[] { "TXT:<NLO>;" }, lines.Where(l => l.StartsWith("TXT:<NL")));
            // Every layer block that is opened is closed.
            Assert.All(lines.Where(l => l.StartsWith("TXT:<") && !l.StartsWith("TXT:</")), l => Assert.Contains(l.Replace("TXT:<", "TXT:</"), lines));
        }

        /// <summary>
        /// W1's outer board, core and inner board share one outline. With combining on and equal
        /// settings, the outer layer carries the cuts for all three: 12 operations, a PSGRef and
        /// two PP corners for each of four edges, at tz -170 (13 + 145 + 12). When the inner board
        /// alone is tilted by pi/4, the outer pass stops at -158 (13 + 145). The inner board then
        /// gets its own 12 operations at -12. The core gets none in either case.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void SheetingTrimmerCutsTheSameEdgesOfNeighbouringLayersInOnePassOnlyWithEqualSettings(bool innerBoardTiltedOtherwise)
        {
            var model = new Model();
            var wall = (Wall)model.Named["W1"];
            var config = Config(model.Doc);
            var inner = Config(model.Doc);
            // Items of both configurations are switched on. The tilt goes only to items found in
            // the inner configuration's list, and only in the tilted case.
            foreach (var item in config.AdvancedConfig.SheetingTrimmingSettings.ConfigItems.Concat(inner.AdvancedConfig.SheetingTrimmingSettings.ConfigItems))
            {
                item.Perform = true;
                item.CombineTrimmingBetweenLayers = true;
                item.TiltAngle = innerBoardTiltedOtherwise && inner.AdvancedConfig.SheetingTrimmingSettings.ConfigItems.Contains(item) ? Math.PI / 4 : 0;
            }
            // Layer index 2, the inner board, uses its own configuration; the others use config.
            config.LayerConfigurations[2] = inner;
            var frame = Frame(wall, config);
            using (var t = new Transaction(model.Doc, "parts"))
            {
                t.Start();
                // Parts are made from the wall; parts[i] is then read as the layer with index i.
                PartUtils.CreateParts(model.Doc, new List<ElementId> { wall.Id });
                t.Commit();
            }
            var parts = PartUtils.GetAssociatedParts(model.Doc, wall.Id, false, false).Select(model.Doc.GetElement).ToList();
            var infos = wall.GetAllLayers();
            // W1's outer board (13 mm), core (145 mm) and inner board (12 mm) have the same outline.
            var layers = new[] { 0, 1, 2 }.Select(i =>
            {
                var contour = new ContourAnalyzerByVectors(new[] { parts[i] }, frame.FrameVectors, frame.BP);
                contour.CalculateProfileFromParts(false);
                // The plane's origin is the frame normal scaled to 72 mm for the outer board and
                // core, and to -73 mm for the inner board.
                var plane = Plane.CreateByNormalAndOrigin(frame.FrameVectors.Normal, frame.FrameVectors.Normal * (i < 2 ? Mm(72) : -Mm(73)));
                var paneling = new ParsedLayerPaneling(i, new List<ParsedSubLayer> { new ParsedSubLayer(LayerDesignationType.Sheathing, plane, infos[i], null) },
                    null, new List<ContourAnalyzerByVectors> { contour }, contour);
                // A front-side layer whose thickness is its compound layer's width.
                return new HostLayer(paneling, LayerType.front, infos[i].Layer.Width);
            }).ToList();
            var docH = new DocumentContainer(model.UiApp);

            new SheetingLayersTrimmer(docH, new SheatingLayersProfileCurvesCollector(docH))
                .CombineTrimingOperationsBetweenLayers(config, frame, layers, LayerType.front);

            // Bottom, top, left and right: each a start reference and the two corner points of the edge.
            var outer = layers[0].Operations;
            Assert.Equal(12, outer.Count);
            Assert.Equal(4, outer.Count(o => o.OperationType == ComponentOperationType.PSGRef));
            // The first edge's two corner points, at x 6000 and then 0, follow its PSGRef.
            Assert.Equal(new[] { 6000.0, 0 }, outer.Skip(1).Take(2).Select(o => o.lx));
            var points = outer.Where(o => o.OperationType == ComponentOperationType.PP).ToList();
            Assert.Empty(layers[1].Operations);
            if (innerBoardTiltedOtherwise)
            {
                Assert.All(points, o => Assert.Equal(-158, o.tz));
                Assert.Equal(12, layers[2].Operations.Count);
                Assert.All(layers[2].Operations.Where(o => o.OperationType == ComponentOperationType.PP), o => Assert.Equal(-12, o.tz));
            }
            else
            {
                Assert.All(points, o => Assert.Equal(-170, o.tz));
                Assert.Empty(layers[2].Operations);
            }
        }

        /// <summary>
        /// The licence check refuses in this test. The command must return Cancelled with the
        /// queued multi-pick still unread, which shows the frames were never asked for.
        /// </summary>
        [Fact]
        public void ExportToCncStopsAtTheRefusedLicenceBeforeAskingForFrames()
        {
            var model = new Model();
            // Pick prompts take queued answers in order; this one would pick W1.
            var picks = model.UiApp.ActiveUIDocument.Selection.QueuedMultiPicks;
            picks.Enqueue(new[] { new Reference(model.Named["W1"]) });
            string message = null;

            Result result = new MideLia.CncWood.Commands.ExportToCncCommand()
                .Execute(new ExternalCommandData(model.UiApp), ref message, new ElementSet());

            Assert.Equal(Result.Cancelled, result);
            Assert.Single(picks);
        }

        /// <summary>
        /// After W1 is framed, a framing-saw configuration is saved. Its marking folder then gets a
        /// marking named Stud numbers as default. Its stud mark keeps only the part number,
        /// prefixed "Stud ". The BTLx file must hold one leaf Text per member, each "Stud "
        /// followed by digits.
        /// </summary>
        [Fact]
        public void ExportToCncLabelsTheMembersWithTheMarkOfTheSavedMarkingConfiguration()
        {
            var model = new Model();
            var folder = SavedProject(model);
            FramingTests.SaveStudConfiguration(model.Doc);
            FramingTests.Run(model, new FrameCommand(), "W1");
            var config = SaveDefaultConfiguration(CncType.FramingSawEngel, "Marks");
            // The default marks a stud "<part name>_<part number>"; the marking chosen for the configuration "Stud <part number>".
            var markings = new MarkingConfigRepository(MarkingConfigVM.GetPath(config.GetDirectoryByConfigName()));
            var marking = new MarkingConfigVM();
            var mark = marking.StudsMarkingRules.MarkNamingRule.RuleItems;
            // Removing the part-name item must leave exactly one rule item, or Single throws.
            mark.Remove(mark.OfType<CNCPartNameNI>().Single());
            mark.Single().Prefix = "Stud ";
            marking.Persist("Stud numbers", markings.Path);
            // The marking folder's default is pointed at the new marking by name and saved.
            markings.DefaultConfigInfo.ConfigurationName = "Stud numbers";
            markings.DefaultConfigInfo.Persist();

            Assert.Equal(Result.Succeeded, Export(model, TaskDialogResult.CommandLink2));

            var file = Directory.GetFiles(folder, "*.btlx", SearchOption.AllDirectories).Single();
            // Text elements that have child elements are skipped; only leaf texts are counted.
            var texts = System.Xml.Linq.XDocument.Load(file).Descendants(System.Xml.Linq.XName.Get("Text", BtlxFormat.BtlxNamespace))
                .Where(t => !t.HasElements).Select(t => t.Value).ToList();
            Assert.Equal(FramingTests.Members(model.Doc).Count, texts.Count);
            Assert.All(texts, t => Assert.Matches(@"^Stud \d+$", t));
        }

        /// <summary>
        /// With W1 framed and split and every trimming item on, the inner board block &lt;BOI&gt;
        /// must hold 36 SL lines ending :900:1. That is four edges for each of nine sheets, 4 × 9 =
        /// 36, including the edge from 0 to 1332.5 and the edge at x 6000 from 0 to 1200.
        /// </summary>
        [Fact]
        public void ExportToCncTrimsAndWritesTheSheathingLayerOfTheFrame()
        {
            var model = new Model();
            var folder = SavedProject(model);
            PartSplitTests.FrameW1WithSplit(model);
            var config = SaveDefaultConfiguration(CncType.FrameDetails, "Sheathing", c =>
                c.AdvancedConfig.SheetingTrimmingSettings.ConfigItems.ForEach(item => item.Perform = true));

            Assert.Equal(Result.Succeeded, Export(model, TaskDialogResult.CommandLink4));

            var lines = File.ReadAllLines(Directory.GetFiles(folder, "*.cdt", SearchOption.AllDirectories).Single());
            // The inner board (12 mm) after the frame: the four edges of each of its nine sheets, cut square.
            var board = lines.SkipWhile(l => l != "TXT:<BOI>;").Skip(1).TakeWhile(l => l != "TXT:</BOI>;").ToList();
            Assert.Equal(36, board.Count(l => l.StartsWith("SL:") && l.EndsWith(":900:1;")));
            Assert.Contains("SL:0:0:24:1332.5:0:12:900:1;", board);
            Assert.Contains("SL:6000:0:24:6000:1200:12:900:1;", board);
        }

        /// <summary>
        /// Every framing member becomes one Part, and each part has exactly two JackRafterCut
        /// elements, both at angle 90.
        /// </summary>
        [Fact]
        public void ExportToCncForAFramingSawWritesTheMembersAsBtlxPartsWithTheirEndCuts()
        {
            var model = new Model();
            var folder = SavedProject(model);
            FramingTests.SaveStudConfiguration(model.Doc);
            FramingTests.Run(model, new FrameCommand(), "W1");
            SaveDefaultConfiguration(CncType.FramingSawHundegger, "Parts");

            Assert.Equal(Result.Succeeded, Export(model, TaskDialogResult.CommandLink3));

            var file = Directory.GetFiles(folder, "*.btlx", SearchOption.AllDirectories).Single();
            var parts = System.Xml.Linq.XDocument.Load(file).Descendants(System.Xml.Linq.XName.Get("Part", BtlxFormat.BtlxNamespace)).ToList();
            Assert.Equal(FramingTests.Members(model.Doc).Count, parts.Count);
            Assert.All(parts, part => Assert.Equal(new[] { "90", "90" },
                part.Descendants(System.Xml.Linq.XName.Get("JackRafterCut", BtlxFormat.BtlxNamespace)).Select(c => c.Attribute("Angle").Value)));
        }

        /// <summary>
        /// W1 and W2 name different configurations in a text parameter, and each configuration
        /// writes to its own folder. Choosing First for all must send both files there and leave
        /// Second's folder empty. Without that choice the mapping window gives each wall the
        /// configuration its parameter names.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ExportToCncGivesEveryHostTheConfigurationChosenForAllElseTheOneItsParameterNames(bool forAll)
        {
            var model = new Model();
            FramingTests.SaveStudConfiguration(model.Doc);
            FramingTests.Run(model, new FrameCommand(), "W1", "W2");
            // Each configuration writes into a folder of its own choosing.
            var folders = new[] { "First", "Second" }.ToDictionary(name => name, name =>
            {
                // A fresh folder per configuration, created beforehand, so each one's files can be
                // listed apart.
                var folder = Directory.CreateDirectory(Path.Combine(ApplicationData.GetApplicationData(), "cnc-" + Guid.NewGuid().ToString("N"))).FullName;
                SaveDefaultConfiguration(CncType.FrameDetails, name, c =>
                {
                    c.ExportPersistanceLocation.ExportDirectoryType = CncExportDirectoryLocation.Folder;
                    c.ExportPersistanceLocation.Items.Add(new SelectItemModel<string>(folder));
                });
                return folder;
            });
            using (var t = new Transaction(model.Doc, "parameter"))
            {
                t.Start();
                // Creating the text definition in group CNC needs a shared parameter file. A
                // temporary GUID-named file is used and deleted once the instance binding to walls
                // is inserted. The walls still take the parameter afterwards.
                model.App.SharedParametersFilename = Path.Combine(Path.GetTempPath(), "cnc-" + Guid.NewGuid() + ".txt");
                var walls = new CategorySet();
                walls.Insert(Category.GetCategory(model.Doc, BuiltInCategory.OST_Walls));
                model.Doc.ParameterBindings.Insert(model.App.OpenSharedParameterFile().Groups.Create("CNC").Definitions.Create(
                    new ExternalDefinitionCreationOptions(ExportToCncCommand.ConfigurationParameterName, ParameterType.Text)), new InstanceBinding(walls));
                File.Delete(model.App.SharedParametersFilename);
                model.Named["W1"].LookupParameter(ExportToCncCommand.ConfigurationParameterName).Set("First");
                model.Named["W2"].LookupParameter(ExportToCncCommand.ConfigurationParameterName).Set("Second");
                t.Commit();
            }

            // A null forAll makes the callback go through the mapping window instead.
            Assert.Equal(Result.Succeeded, Export(model, TaskDialogResult.CommandLink4, forAll ? "First" : null, "W1", "W2"));

            Func<string, string[]> files = name => Directory.GetFiles(folders[name]).Select(Path.GetFileName).OrderBy(f => f).ToArray();
            string w1 = model.Named["W1"].Id + ".cdt", w2 = model.Named["W2"].Id + ".cdt";
            Assert.Equal(forAll ? new[] { w1, w2 }.OrderBy(f => f) : new[] { w1 }, files("First"));
            Assert.Equal(forAll ? new string[0] : new[] { w2 }, files("Second"));
        }

        [Fact]
        public void ExportToCncForTheSawLinesWritesTheCdtFileIntoTheObjectNumberFolderOfTheProjectName()
        {
            var model = new Model();
            var folder = SavedProject(model);
            FramingTests.SaveStudConfiguration(model.Doc);
            FramingTests.Run(model, new FrameCommand(), "W1");
            model.Doc.ProjectInformation.Number = "17-042";
            SaveDefaultConfiguration(CncType.KapLines, "Saw lines", c =>
            {
                c.ProjectInfo.ProjectNameParameter = "Building Name";
                c.ProjectInfo.ObjectNumberParameter = "Project Number";
            });
            // Set after the configuration is saved. The expected Villa_ folder shows the name is
            // read from the document at export time.
            model.Doc.ProjectInformation.BuildingName = "Villa";

            Assert.Equal(Result.Succeeded, Export(model, TaskDialogResult.CommandLink1));

            // <project folder>\<project name>_<time stamp>\<object number>\<host>.cdt
            var file = Directory.GetFiles(folder, "*.cdt", SearchOption.AllDirectories).Single();
            Assert.Equal(model.Named["W1"].Id + ".cdt", Path.GetFileName(file));
            var objectFolder = Path.GetDirectoryName(file);
            Assert.Equal("17-042", Path.GetFileName(objectFolder));
            Assert.StartsWith("Villa_", Path.GetFileName(Path.GetDirectoryName(objectFolder)));
            Assert.Equal(folder, Path.GetDirectoryName(Path.GetDirectoryName(objectFolder)));
        }

        /// <summary>Saves an export configuration of the machine type as its default, as the configuration window does.</summary>
        private static ExportConfiguration SaveDefaultConfiguration(CncType sawType, string name, Action<ExportConfiguration> edit = null)
        {
            // The static saw type is set before the configurations location is asked for. It stays
            // set after this returns, until Export restores it.
            Core.SawType = sawType;
            var config = new ExportConfiguration { ConfigurationName = name };
            // The edit runs before saving, so its changes are in the stored default.
            edit?.Invoke(config);
            new ExportConfigRepository(Core.GetActiveConfigurationsLocation()).SaveAsDefault(config);
            return config;
        }

        /// <summary>
        /// Export to CNC past the licence check: the machine chosen by its command link, the hosts picked (W1), and
        /// their configurations chosen as the windows do: one for all, else by each host's parameter (the mapping
        /// window's load and OK).
        /// </summary>
        private static Result Export(Model model, TaskDialogResult machine, string forAll = null, params string[] hosts)
        {
            // The answer queue is static and shared by all tests, so leftovers from an earlier
            // test are dropped first.
            TaskDialog.QueuedAnswers.Clear();
            TaskDialog.QueuedAnswers.Enqueue(machine);
            // One multi-pick answer holding the named hosts, or W1 alone when none are given.
            model.UiApp.ActiveUIDocument.Selection.QueuedMultiPicks.Enqueue((hosts.Any() ? hosts : new[] { "W1" }).Select(h => new Reference(model.Named[h])).ToList());
            string message = null;
            try
            {
                // The callback gets the mapping window's model. With forAll it returns the saved
                // configuration of that name (Single throws unless exactly one matches). Otherwise
                // it loads the window, runs OK and returns null.
                return ExportToCncCommand.Export(new ExternalCommandData(model.UiApp), ref message, mapping =>
                {
                    if (forAll != null)
                    {
                        return new ExportConfigRepository(Core.GetActiveConfigurationsLocation()).GetConfigBaseInfo(false).Single(c => c.ConfigurationName == forAll);
                    }
                    mapping.ViewLoaded();
                    mapping.OkCommand.Execute(null);
                    return null;
                });
            }
            finally
            {
                // Restored in finally, so a failing export does not leave the next test with this
                // saw type.
                Core.SawType = CncType.KapLines;
            }
        }

        private static ParsedHost Frame(Element host, FrameAnalyzerConfiguration config)
        {
            // The layer list starts empty; tests add ParsedLayerFrame layers to frame.Layers
            // themselves.
            return new ParsedHost(new ExportedFrame(host, config, new FrameVectors(host)), new List<IParsedLayer>());
        }

        private static double Mm(double mm)
        {
            // Millimetres to feet at 304.8 mm per foot: Mm(3000) = 3000 / 304.8 ≈ 9.8425.
            return mm / 304.8;
        }

        /// <summary>A stud-type member on the line, parsed against the frame's planes.</summary>
        private static ParsedBeamWithCuts Member(Model model, ParsedHost frame, XYZ start, XYZ end, bool plate = false)
        {
            FamilyInstance member;
            using (var t = new Transaction(model.Doc, "member"))
            {
                t.Start();
                // The first family type whose family is named Stud; First throws if there is none.
                var symbol = new FilteredElementCollector(model.Doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()
                    .First(s => s.Family.Name == "Stud");
                // Placed as a structural beam on W1's level, whichever frame is passed.
                member = model.Doc.Create.NewFamilyInstance(Line.CreateBound(start, end), symbol,
                    (Level)model.Doc.GetElement(model.Named["W1"].LevelId), StructuralType.Beam);
                // Centred on its line, as the framing places it: the 145 mm side lies across the wall.
                member.get_Parameter(BuiltInParameter.Z_JUSTIFICATION).Set((int)ZJustification.Center);
                if (plate)
                {
                    // Girder usage marks a plate; other members keep the default usage.
                    member.StructuralUsage = StructuralInstanceUsage.Girder;
                }
                t.Commit();
            }
            // Only ParsedBeam is set; tests add cuts afterwards through Cuts.
            return new ParsedBeamWithCuts { ParsedBeam = new ParsedBeam(member, frame.BP) };
        }
    }
}
