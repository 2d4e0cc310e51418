namespace MideLia.Revit.WPFStyles.Base
{
    /// <summary>
    /// How a dialog's view model was left.
    /// </summary>
    public enum ViewModelResult
    {
        None,
        OK,
        Cancel
    }
}
