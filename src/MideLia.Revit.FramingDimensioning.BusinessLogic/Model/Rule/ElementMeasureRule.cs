using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// A stored rule applied to a single element: the rule's tabs and the dimension style to draw
    /// with.
    /// </summary>
    public class ElementMeasureRule
    {
        public ElementMeasureRule(MeasureRule rule, DimensionType dimensionType)
        {
            Rule = rule;
            DimensionType = dimensionType;
        }

        public MeasureRule Rule { get; private set; }

        public DimensionType DimensionType { get; private set; }
    }
}
