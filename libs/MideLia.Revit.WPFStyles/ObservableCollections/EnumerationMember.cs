namespace MideLia.Revit.WPFStyles.ObservableCollections
{
    /// <summary>
    /// One member of an enum as a list shows it: the value and its caption.
    /// </summary>
    public class EnumerationMember
    {
        public object Value { get; set; }

        public string Description { get; set; }

        public override string ToString()
        {
            return Description ?? Value?.ToString() ?? string.Empty;
        }
    }
}
