using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MideLia.Common.ValueProviders.Interfaces;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Factories;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using MideLia.Revit.FramingDimensioning.Common.Providers;

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers
{
    /// <summary>
    /// Dimensions elements in the active view: builds the measurements by the rules, joins lines
    /// across the tabs of a rule when asked, then places and draws them with Dimensioner.
    /// </summary>
    public class ElementMeasurerGeneric
    {
        public ElementMeasurerGeneric(UIDocument uiDoc)
            : this(new ActiveViewProvider(uiDoc))
        {
        }

        public ElementMeasurerGeneric(IProvider<View> viewProvider)
        {
            ViewProvider = viewProvider;
            Dimensioner = new Dimensioner();
        }

        public IProvider<View> ViewProvider { get; private set; }

        public Dimensioner Dimensioner { get; private set; }

        public bool IsVertical(XYZ direction)
        {
            return ViewDirections.IsVertical(ViewProvider.Provide(), direction);
        }

        public bool IsHorizontal(XYZ direction)
        {
            return ViewDirections.IsHorizontal(ViewProvider.Provide(), direction);
        }

        /// <summary>
        /// Measures one element with one rule, with the default line settings.
        /// </summary>
        public IList<Dimension> MeasureElement(Element element, ElementMeasureRule rule)
        {
            var configuration = new MeasureConfiguration { Name = rule.Rule.Name };
            configuration.Rules.Add(rule.Rule);
            IList<TextNote> notes;
            return MeasureElements(new[] { element },
                                   new ElementMeasureBuilder(configuration),
                                   new MeasurementManager(ViewProvider, configuration.Settings),
                                   out notes,
                                   true);
        }

        /// <summary>
        /// With joinBetweenRuleTabs, the tabs of a rule that asks for it are joined into one set of
        /// lines per direction (RuleInterTabJoinDimensionLines, JoinSameRuleDifferentTabs) before
        /// drawing.
        /// </summary>
        public IList<Dimension> MeasureElements(IEnumerable<Element> elements,
                                                IElementMeasureBuilder builder,
                                                IMeasurementManager manager,
                                                out IList<TextNote> extraNotes,
                                                bool joinBetweenRuleTabs)
        {
            var view = ViewProvider.Provide();
            var measurements = builder.Build(elements, view);

            if (joinBetweenRuleTabs)
            {
                foreach (var ruleInfos in measurements.MeasureInfos.GroupBy(i => i.Rule).ToList())
                {
                    new RuleInterTabJoinDimensionLines(ruleInfos.Key).JoinBetweenRuleTabs(ruleInfos.ToList());
                }

                new JoinSameRuleDifferentTabs(this).Join(measurements);
            }

            return manager.Draw(measurements, Dimensioner, out extraNotes);
        }
    }
}
