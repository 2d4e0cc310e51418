using Autodesk.Revit.UI;

namespace MideLia.Revit.FramingDimensioning.Common.Messaging
{
    /// <summary>
    /// Tells the user through the host's task dialog, the caption as its title.
    /// </summary>
    public class TaskDialogMessenger : IMessenger
    {
        public void ShowMessage(string message, string caption)
        {
            TaskDialog.Show(caption, message);
        }
    }
}
