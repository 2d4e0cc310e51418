using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// Carries the open document to the templates of a configuration window, which reach it
    /// through the window's view model (RDOC) to list the document's types and categories.
    /// </summary>
    public class WPF_DOC_HACk
    {
        public Document ProjectDocument { get; set; }
    }
}
