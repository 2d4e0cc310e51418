using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;

namespace MideLia.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    /// <summary>
    /// Lets only members accepted by the stud filter be picked that belong to an additional element
    /// group of their frame; with checkElementType only groups of the given kind count. References
    /// pass when allowReference is set and the stud filter takes them.
    /// </summary>
    public class StudInAdditionalSelectionFilter : ISelectionFilter
    {
        private readonly ISelectionFilter _studFilter;
        private readonly bool _checkElementType;
        private readonly AdditionalElementType _elementType;
        private readonly bool _allowReference;

        public StudInAdditionalSelectionFilter(ISelectionFilter studFilter, bool checkElementType, AdditionalElementType elementType,
            bool allowReference)
        {
            _studFilter = studFilter;
            _checkElementType = checkElementType;
            _elementType = elementType;
            _allowReference = allowReference;
        }

        public bool AllowElement(Element element)
        {
            if (element == null || !_studFilter.AllowElement(element))
            {
                return false;
            }
            try
            {
                var frame = ExtractFrameRelatedDataFromElement.GetSingleWallAndFrameFromStud(element)?.Frames[0];
                if (frame?.FindAdditionalElementByStud(element.UniqueId, out AdditionalElementType type) == null)
                {
                    return false;
                }
                return !_checkElementType || type == _elementType;
            }
            catch
            {
                return false;
            }
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return _allowReference && _studFilter.AllowReference(reference, position);
        }
    }
}
