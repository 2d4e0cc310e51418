using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Factories;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Measure;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Model.DTOs
{
    /// <summary>
    /// What one tab of one rule measured: the elements (Measurables) and the dimension lines made
    /// for them. JoinBetweenSameRuleTabsInfo is set when the rule joins lines across its tabs.
    /// </summary>
    public class MeasurementInfo
    {
        public MeasurementInfo(MeasureRule rule, MeasureDetails details)
        {
            Rule = rule;
            Details = details;
            ElementPositionInView = details.ViewType;
            Measurables = new List<Element>();
            Measurements = new List<Measurement>();
        }

        public MeasureRule Rule { get; private set; }

        public MeasureDetails Details { get; private set; }

        public ElementViewType ElementPositionInView { get; set; }

        public List<Element> Measurables { get; set; }

        public List<Measurement> Measurements { get; set; }

        public JoinMeasurementsBetweenSameRuleTabsInfo JoinBetweenSameRuleTabsInfo { get; set; }

        public bool JoinMeasuresBetweenSameRuleDifferentTabs { get; set; }
    }
}
