using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;

namespace MideLia.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    /// <summary>
    /// Lets only noggings be picked: frame members held by a nogging manager (standard, vertical
    /// or cut opening) of the frame that holds them. References never pass.
    /// </summary>
    public class OnlyNoggingsSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element element)
        {
            if (!(element is FamilyInstance))
            {
                return false;
            }
            try
            {
                var frame = ExtractFrameRelatedDataFromElement.GetSingleWallAndFrameFromStud(element)?.Frames[0];
                return NoggingsManagerUtils.GetNoggingManagerByBeam(frame, element) != null;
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
