using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;

namespace MideLia.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    /// <summary>
    /// Lets only copies of frame members be picked: a copy keeps the stud data of the member it was
    /// copied from, so the stud UID it carries is not its own UniqueId. References never pass.
    /// </summary>
    public class CopiedFrameElementFilter : ISelectionFilter
    {
        public bool AllowElement(Element element)
        {
            if (!(element is FamilyInstance))
            {
                return false;
            }
            try
            {
                var info = StudInfo.GetStudInfoFromElement(element);
                return !string.IsNullOrEmpty(info?.StudUid) && info.StudUid != element.UniqueId;
            }
            catch
            {
                return false;
            }
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
