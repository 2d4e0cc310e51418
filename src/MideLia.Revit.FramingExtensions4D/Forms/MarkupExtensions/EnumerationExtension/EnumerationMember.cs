namespace MideLia.Revit.FramingExtensions4D.Forms.MarkupExtensions.EnumerationExtension
{
    /// <summary>
    /// One value of an enumeration offered in a combo box: the value and the text shown for it.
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
