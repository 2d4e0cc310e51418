namespace MideLia.Revit.FramingExtensions4D.Forms.RP
{
    /// <summary>
    /// Helpers for observable rule parameter lists, beside ObservableCollectionExOfRuleParameterExtendedExtensions.
    /// CommonOpInfo imports this class with a `using static` line; no member of it is called yet, so it holds none.
    /// </summary>
    public static class ObservableRuleParametersExtensions
    {
    }
}
