namespace MideLia.Revit.WPFStyles.ObservableCollections
{
    /// <summary>
    /// A row that shows two groups of rows side by side, e.g. the left and right side of an
    /// opening.
    /// </summary>
    public class RuleParametersTwoColumnsGroup : RuleParameterExtended
    {
        public RuleParameterGroup ColumnOne { get; set; } = new RuleParameterGroup();

        public RuleParameterGroup ColumnTwo { get; set; } = new RuleParameterGroup();
    }
}
