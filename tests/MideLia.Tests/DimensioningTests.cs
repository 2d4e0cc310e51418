/*
 * Exercises Smart Dimensions: placing dimension groups on framed studs, storing them in the view,
 * rebuilding and deleting them, ordering rules, filtering picks by schema, and merging measurement
 * lines. Dimension groups and text-note groups are kept in the view through two SchemaProviders,
 * one per kind, and the repositories and DimensionFilter read them back through the same schema.
 * Helpers collect the document's dimensions, reduce them to sorted value strings that are easy to
 * compare, frame W1 and gather its studs, and build a Measurement from element extremes. Picks are
 * fed in advance through the selection's QueuedMultiPicks, one queued list per pick call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using MideLia.Common.ValueProviders.Implementations;
using MideLia.ElementExtentions;
using MideLia.Revit.FramingDimensioning.BusinessLogic.DataRepositories;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Factories;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Filters;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Manager;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Measure;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using MideLia.Revit.FramingDimensioning.Common.Messaging;
using MideLia.Revit.FramingDimensioning.Common.Providers;
using MideLia.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using MideLia.Revit.FramingDimensioning.DataAccess.Repositories;
using MideLia.Revit.FramingExtensions4D.Classes.Commands;
using MideLia.Revit.FramingExtensions4D.Classes.Dimensions;
using MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events;
using MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels;
using MideLia.Utilities.AppDomainUtils;
using Prism.Events;
using Xunit;

namespace MideLia.Tests
{
    /// <summary>Job 14: Smart Dimensions, on the stand-in document's view.</summary>
    public class DimensioningTests : OwnSettingsFolderTests
    {
        /// <summary>
        /// The ids are those of SmartDimensionsCommand, so groups saved through these providers are
        /// the groups the commands and filters look for.
        /// </summary>
        private static readonly SchemaProvider DimensionSchema = new SchemaProvider(SmartDimensionsCommand.DimensionGroupsSchemaId, "SmartDimensionsGroups");
        private static readonly SchemaProvider NoteSchema = new SchemaProvider(SmartDimensionsCommand.TextNoteGroupsSchemaId, "SmartDimensionsTextNotes");

        private static List<Dimension> Dimensions(Document doc)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(Dimension)).Cast<Dimension>().ToList();
        }

        private static List<string> Values(IEnumerable<Dimension> dimensions)
        {
            // A dimension with several segments has no ValueString of its own, so its segment
            // values are joined with "+", e.g. "45+355+45". The strings are sorted so the
            // collector's order doesn't affect comparisons.
            return dimensions.Select(d => d.ValueString ?? string.Join("+", d.Segments.Cast<DimensionSegment>().Select(s => s.ValueString)))
                .OrderBy(v => v).ToList();
        }

        /// <summary>Frames W1 with the model's stud configuration; its studs.</summary>
        private static List<Element> FrameW1(Model model)
        {
            FramingTests.SaveStudConfiguration(model.Doc);
            Assert.Equal(Result.Succeeded, FramingTests.Run(model, new FrameCommand(), "W1"));
            // Studs are picked out by family name "Stud" among all family instances once W1 has
            // been framed.
            return new FilteredElementCollector(model.Doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
                .Where(x => x.Symbol.FamilyName == "Stud").ToList<Element>();
        }

        /// <summary>
        /// Adds the extreme references of each element along `direction` in its active view, so a
        /// single Measurement spans several elements on the chosen side.
        /// </summary>
        private static Measurement MeasurementOver(XYZ direction, int side, params Element[] elements)
        {
            var measurement = new Measurement(direction, side);
            foreach (Element element in elements)
            {
                measurement.AddRange(ElementReferences.Extremes(element, direction, element.Document.ActiveView));
            }
            return measurement;
        }

        [Fact]
        public void UpdateAllRebuildsTheGroupsStoredInTheViewAndKeepsThoseWhoseConfigurationIsGone()
        {
            var model = new Model();
            Document doc = model.Doc;
            UIDocument uiDoc = model.UiApp.ActiveUIDocument;
            List<Element> frame = FrameW1(model);
            var view = new ActiveViewProvider(uiDoc);
            var groups = new DimensionGroupRepository(view, DimensionSchema);
            var notes = new DimensionGroupRepository(view, NoteSchema);
            // A unique temp folder holds the file repository and is deleted in `finally` even if
            // an assertion fails.
            string folder = Path.Combine(Path.GetTempPath(), "dims-" + Guid.NewGuid());
            var configurations = new ConfigurationFileRepository<MeasureConfiguration>(new QuickProvider<string>(folder));
            // The configuration is saved so the stored group's ConfigID resolves, while the
            // orphan's random ConfigID matches nothing.
            MeasureConfiguration framing = new DefaultMeasureConfigurationFactory(doc).Create("Framing");
            configurations.Save(framing);
            try
            {
                using (var t = new Transaction(doc, "dimensions"))
                {
                    t.Start();
                    // Groups as an earlier run left them: one of W1's studs, one whose configuration is gone.
                    var references = new ReferenceArray();
                    references.Append(new Reference(frame[0]));
                    references.Append(new Reference(frame[1]));
                    // This dimension between the first two studs stands for an earlier result, and
                    // UpdateAll is expected to delete it.
                    Dimension old = doc.Create.NewDimension(doc.ActiveView, Line.CreateBound(XYZ.Zero, XYZ.BasisX), references);
                    var stored = new DimensionGroup { ConfigID = framing.ID, ConfigName = "Framing", IsSelectionByElements = true };
                    stored.Elements.AddRange(frame.Select(e => e.Id.IntegerValue));
                    stored.Annotations.Add(old.Id.IntegerValue);
                    groups.Save(stored);
                    var orphan = new DimensionGroup { ConfigID = Guid.NewGuid(), ConfigName = "Gone" };
                    groups.Save(orphan);

                    // The selection repository is given no elements, and UpdateAll works on every
                    // group stored in the view.
                    var manager = new DimensionManager(new SelectedDimensionGroupsRepository(new Element[0], DimensionSchema), groups, notes, new TaskDialogMessenger());
                    manager.UpdateAll(configurations, new ElementMeasurerGeneric(uiDoc), new ElementMeasureBuilderFactory());
                    t.Commit();

                    Assert.Null(doc.GetElement(old.Id));
                    Assert.NotNull(groups.Get(orphan.ID.ToString()).Value);
                    // The rebuilt group gets a new ID but keeps the same elements, and its
                    // annotations are exactly the dimensions now in the document.
                    DimensionGroup rebuilt = groups.Get().Single(g => g.ID != orphan.ID);
                    Assert.NotEqual(stored.ID, rebuilt.ID);
                    Assert.Equal(stored.Elements, rebuilt.Elements);
                    Assert.Equal(Dimensions(doc).Select(d => d.Id.IntegerValue).OrderBy(x => x), rebuilt.Annotations.OrderBy(x => x));
                    // One line along the wall over the studs, one across it over their depth.
                    List<string> values = Values(Dimensions(doc));
                    Assert.Equal(2, values.Count);
                    // Studs 45 wide at 400 centres leave 400 - 45 = 355 between them, hence the
                    // repeating 45 and 355 segments.
                    Assert.Contains(values, v => v.Contains("+45+355+45+355+"));
                    Assert.Contains(values, v => v.Split('+').Contains("145"));
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>Runs a dimension command on the groups of the view's first dimension, picked as the user does.</summary>
        private static Result RunOnFirstDimension(Model model, IExternalCommand command)
        {
            // One pick list holding only the first dimension is queued, and the command's pick
            // call consumes it to find that dimension's group.
            model.UiApp.ActiveUIDocument.Selection.QueuedMultiPicks.Enqueue(Dimensions(model.Doc).Take(1).Select(d => new Reference(d)).ToList());
            string message = string.Empty;
            return command.Execute(new ExternalCommandData(model.UiApp), ref message, new ElementSet());
        }

        [Fact]
        public void SmartDimensionsInsertsAGroupForW1sFrameThatUpdateAndDeleteDimensionsRebuildAndRemove()
        {
            var model = new Model();
            Document doc = model.Doc;
            UIDocument uiDoc = model.UiApp.ActiveUIDocument;
            List<Element> frame = FrameW1(model);
            // The window saves the factory's default configuration into an empty repository.
            SmartDimensionConfigurationRepository.GetRepository(doc).Save(new DefaultMeasureConfigurationFactory(doc).Create("Default Configuration"));
            MeasureConfiguration configuration = SmartDimensionConfigurationRepository.GetDefaultConfiguration(doc);
            var groups = new DimensionGroupRepository(new ActiveViewProvider(uiDoc), DimensionSchema);

            using (var t = new Transaction(doc, "insert"))
            {
                t.Start();
                // The pick list is queued before Insert, because Insert takes the elements to
                // dimension from the selection.
                uiDoc.Selection.QueuedMultiPicks.Enqueue(frame.Select(e => new Reference(e)).ToList());
                SmartDimensionsCommand.Insert(uiDoc, configuration);
                t.Commit();
            }
            DimensionGroup inserted = groups.Get().Single();
            List<string> values = Values(Dimensions(doc));
            Assert.Equal("Default Configuration", inserted.ConfigName);
            // The group keeps the elements in the order they were picked.
            Assert.Equal(frame.Select(e => e.Id.IntegerValue), inserted.Elements);
            Assert.Equal(Dimensions(doc).Select(d => d.Id.IntegerValue), inserted.Annotations);
            // One line along the wall over the studs (45 wide at 400 centres), one across it over their 145 depth.
            Assert.Equal(2, values.Count);
            Assert.Contains(values, v => v.Contains("+45+355+45+355+"));
            Assert.Contains(values, v => v.Split('+').Contains("145"));

            // Updating replaces the group with a new ID but reproduces the same dimension values.
            Assert.Equal(Result.Succeeded, RunOnFirstDimension(model, new UpdateDimensionsCommand()));
            DimensionGroup rebuilt = groups.Get().Single();
            Assert.NotEqual(inserted.ID, rebuilt.ID);
            Assert.Equal(inserted.Elements, rebuilt.Elements);
            Assert.Equal(values, Values(Dimensions(doc)));

            // Deleting removes both the dimensions and the group stored in the view.
            Assert.Equal(Result.Succeeded, RunOnFirstDimension(model, new DeleteDimensionsCommand()));
            Assert.Empty(Dimensions(doc));
            Assert.Empty(groups.Get());
        }

        [Fact]
        public void InsertMeasuresWithTheRulesInTheOrderThePriorityListShows()
        {
            var model = new Model();
            Document doc = model.Doc;
            UIDocument uiDoc = model.UiApp.ActiveUIDocument;
            List<Element> frame = FrameW1(model);
            SmartDimensionConfigurationRepository.GetRepository(doc).Save(new DefaultMeasureConfigurationFactory(doc).Create("Default Configuration"));
            // Read back it has a second structural framing rule after the first; this one measures along the wall only.
            MeasureConfiguration configuration = SmartDimensionConfigurationRepository.GetDefaultConfiguration(doc);
            // Turning off vertical details on every tab leaves the second rule measuring along the
            // wall only.
            configuration.Rules[1].MeasureDetails.ForEach(tab => tab.VerticalDetails.IsEnabled = false);

            // The window's tree shows the configuration and the second rule is dragged to the top of the list.
            var eventAggregator = new EventAggregator();
            var tree = new TreeViewModel(eventAggregator);
            // Publishing the change event loads the configuration into the tree. Moving node 1 to
            // position 0 reorders configuration.Rules as well, as the name check at the end shows.
            eventAggregator.GetEvent<MeasureConfigurationChangeEvent>().Publish(new MeasureConfigurationWrapper(configuration, true));
            tree.TreeNodeViewModel.TreeNodes.Move(1, 0);
            using (var t = new Transaction(doc, "insert"))
            {
                t.Start();
                uiDoc.Selection.QueuedMultiPicks.Enqueue(frame.Select(e => new Reference(e)).ToList());
                SmartDimensionsCommand.Insert(uiDoc, configuration);
                t.Commit();
            }

            // With the along-wall-only rule first, Insert makes a single dimension, where the
            // default order gives two in the previous test.
            Assert.Single(Dimensions(doc));
            Assert.Equal("Structural Framing (Dim 2)", configuration.Rules[0].Name);
        }

        [Fact]
        public void DimensionFilterLetsOnlyAnnotationsMarkedWithItsSchemaBePicked()
        {
            var model = new Model();
            Document doc = model.Doc;
            UIDocument uiDoc = model.UiApp.ActiveUIDocument;
            var view = new ActiveViewProvider(uiDoc);
            Dimension dimension;
            TextNote note;
            using (var t = new Transaction(doc, "marks"))
            {
                t.Start();
                var references = new ReferenceArray();
                references.Append(new Reference(model.Named["W1"]));
                references.Append(new Reference(model.Named["W2"]));
                dimension = doc.Create.NewDimension(doc.ActiveView, Line.CreateBound(XYZ.Zero, XYZ.BasisX), references);
                note = TextNote.Create(doc, doc.ActiveView.Id, XYZ.Zero, "Walls",
                    new FilteredElementCollector(doc).OfClass(typeof(TextNoteType)).FirstElementId());
                // Each annotation is saved in a group under its own schema, which is what marks it
                // for that filter.
                new DimensionGroupRepository(view, DimensionSchema).Save(new DimensionGroup { ConfigName = "Walls", Annotations = { dimension.Id.IntegerValue } });
                new DimensionGroupRepository(view, NoteSchema).Save(new DimensionGroup { ConfigName = "Walls", Annotations = { note.Id.IntegerValue } });
                t.Commit();
            }
            var all = new[] { dimension, note, model.Named["W1"] }.Select(e => new Reference(e)).ToList();

            // Two identical lists are queued, one for each PickObjects call. Each filter keeps
            // only the annotation marked with its schema and rejects the wall and the other
            // annotation.
            uiDoc.Selection.QueuedMultiPicks.Enqueue(all);
            uiDoc.Selection.QueuedMultiPicks.Enqueue(all);
            IList<Reference> dimensions = uiDoc.Selection.PickObjects(ObjectType.Element, new DimensionFilter(DimensionSchema));
            IList<Reference> notes = uiDoc.Selection.PickObjects(ObjectType.Element, new DimensionFilter(NoteSchema));

            Assert.Equal(new[] { dimension.Id }, dimensions.Select(r => r.ElementId));
            Assert.Equal(new[] { note.Id }, notes.Select(r => r.ElementId));
        }

        [Fact]
        public void TabsFlaggedForJoiningMergeIntoThePriorityTabPerDirectionWithinTheirRule()
        {
            var model = new Model();
            Element w1 = model.Named["W1"], w2 = model.Named["W2"];
            var views = new[] { ElementViewType.Horizontal, ElementViewType.Vertical, ElementViewType.Section };
            var rule = new MeasureRule(views);
            // The rule's horizontal and vertical tabs are flagged for joining, and its section tab
            // is not.
            rule.MeasureDetails.ForEach(tab => tab.JoinDimensionsBetweenMeasureDetailsTabs = tab.ViewType != ElementViewType.Section);
            var other = new MeasureRule(views);
            other.MeasureDetails.ForEach(tab => tab.JoinDimensionsBetweenMeasureDetailsTabs = true);

            // W1 in the rule's horizontal tab, W2 in its vertical tab, each a line along X (and W2 one along Y);
            // the other rule's vertical tab measures W1 along X too.
            var horizontal = new MeasurementInfo(rule, rule.MeasureDetails[0]) { Measurables = { w1 }, Measurements = { MeasurementOver(XYZ.BasisX, -1, w1) } };
            var vertical = new MeasurementInfo(rule, rule.MeasureDetails[1]) { Measurables = { w2 }, Measurements = { MeasurementOver(XYZ.BasisX, -1, w2), MeasurementOver(XYZ.BasisY, 1, w2) } };
            var otherRule = new MeasurementInfo(other, other.MeasureDetails[1]) { Measurables = { w1 }, Measurements = { MeasurementOver(XYZ.BasisX, -1, w1) } };
            var system = new SystemMeasurementInfo { MeasureInfos = { horizontal, vertical, otherRule } };

            // Each rule's tabs are joined first, and then JoinSameRuleDifferentTabs merges across
            // the whole system.
            new RuleInterTabJoinDimensionLines(rule).JoinBetweenRuleTabs(new List<MeasurementInfo> { horizontal, vertical });
            new RuleInterTabJoinDimensionLines(other).JoinBetweenRuleTabs(new List<MeasurementInfo> { otherRule });
            new JoinSameRuleDifferentTabs(new ElementMeasurerGeneric(model.UiApp.ActiveUIDocument)).Join(system);

            // The vertical info is merged into the horizontal one, the first tab of the same rule,
            // and dropped from the system. The other rule's info stays apart.
            Assert.Equal(new[] { horizontal, otherRule }, system.MeasureInfos);
            Assert.True(horizontal.JoinMeasuresBetweenSameRuleDifferentTabs);
            Assert.Equal(new[] { w1, w2 }, horizontal.Measurables);
            Measurement alongX = horizontal.Measurements.Single(m => m.OrderDirection.IsAlmostEqualTo(XYZ.BasisX));
            Measurement alongY = horizontal.Measurements.Single(m => m.OrderDirection.IsAlmostEqualTo(XYZ.BasisY));
            // Points are converted from feet to millimetres (×304.8) and rounded. The X line now
            // holds four points gathered from both walls.
            Assert.Equal(new[] { 0.0, 5915, 6000, 6085 }, alongX.Points.Select(p => Math.Round(p.Point.X * 304.8)));
            // Only W2 was measured along Y, so that line keeps its own 2 points.
            Assert.Equal(2, alongY.Points.Count);
            Assert.Single(otherRule.Measurements);
            Assert.Equal(new[] { w1 }, otherRule.Measurables);
        }

        [Fact]
        public void StandardJoinMergesTheLinesOfADirectionOrKeepsOnePerSideWhenPlacedByElement()
        {
            var model = new Model();
            Element w1 = model.Named["W1"], w2 = model.Named["W2"];
            var joiner = new RuleInterTabJoinDimensionLines(new MeasureRule());
            var plane = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, XYZ.Zero);
            // Two lines below, one above repeating the first, and one up the view that measures nothing.
            var single = new Measurement(XYZ.BasisZ, 1);
            single.Add(new MeasuredReference(new Reference(model.Named["Window"]), XYZ.Zero));
            var lines = new[] { MeasurementOver(XYZ.BasisX, -1, w1), MeasurementOver(XYZ.BasisX, -1, w2), MeasurementOver(XYZ.BasisX, 1, w1), single };

            // With the side set to Bottom, the three X lines merge into one line of 4 points
            // whatever side they were on.
            List<Measurement> all = joiner.StandardJoinByDetails(new MeasurementDetails { HorizontalDimensionSide = VerticalDirection.Bottom }, plane, false)
                .Join(lines).ToList();
            // With ByElement, lines merge only within a side: side -1 gets 4 points from W1 and
            // W2, and side 1 keeps W1's 2.
            List<Measurement> bySide = joiner.StandardJoinByDetails(new MeasurementDetails { HorizontalDimensionSide = VerticalDirection.ByElement }, plane, false)
                .Join(lines).ToList();

            Assert.Equal(new[] { 4 }, all.Select(m => m.Points.Count));
            Assert.Equal(new[] { -1, 1 }, bySide.Select(m => m.Side));
            Assert.Equal(new[] { 4, 2 }, bySide.Select(m => m.Points.Count));
        }

        [Fact]
        public void SingleElementMeasurerDimensionsTheElementInTheRuleStyle()
        {
            var model = new Model();
            Document doc = model.Doc;
            Element stud = FrameW1(model)[0];
            var style = new DimensionTypesRepository(doc).Get().First();
            DimensionType ruleStyle;
            IList<Dimension> dimensions;
            using (var t = new Transaction(doc, "measure"))
            {
                t.Start();
                // The first dimension type is duplicated as "Rule style" so the assertion can tell
                // that the rule's style, not the default one, was applied.
                ruleStyle = (DimensionType)style.Duplicate("Rule style");
                // The factory's configuration holds exactly one structural framing rule, and that
                // rule is used here.
                MeasureRule framing = new DefaultMeasureConfigurationFactory(doc).Create("Framing").Rules
                    .Single(r => r.Category == (int)BuiltInCategory.OST_StructuralFraming);
                var measurer = new SingleElementMeasurerGeneric(new DocumentContainer(model.UiApp.ActiveUIDocument),
                    new ElementMeasureRule(framing, ruleStyle), new DimensionTypesRepository(doc));
                dimensions = measurer.Measure(stud).ToList();
                // Measuring a null element gives null rather than an exception.
                Assert.Null(measurer.Measure(null));
                t.Commit();
            }

            // The stud gets its 145 depth and 45 width, sorted as strings so "145" comes before
            // "45".
            Assert.Equal(new[] { "145", "45" }, Values(dimensions));
            Assert.All(dimensions, d => Assert.Equal(ruleStyle.Id, d.DimensionType.Id));
        }
    }
}
