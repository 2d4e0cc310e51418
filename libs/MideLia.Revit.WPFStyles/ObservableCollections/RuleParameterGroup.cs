namespace MideLia.Revit.WPFStyles.ObservableCollections
{
    /// <summary>
    /// A row that holds a group of rows, shown together under its caption.
    /// </summary>
    public class RuleParameterGroup : RuleParameterExtended
    {
        public ObservableCollectionEx<RuleParameterExtended> GroupParameters { get; } =
            new ObservableCollectionEx<RuleParameterExtended>();
    }
}
