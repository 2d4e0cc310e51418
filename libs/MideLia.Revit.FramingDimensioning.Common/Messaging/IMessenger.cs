namespace MideLia.Revit.FramingDimensioning.Common.Messaging
{
    /// <summary>
    /// Tells the user something, e.g. that a dimension group lost its configuration. The way
    /// (dialog, console, log) is up to the implementation.
    /// </summary>
    public interface IMessenger
    {
        void ShowMessage(string message, string caption);
    }
}
