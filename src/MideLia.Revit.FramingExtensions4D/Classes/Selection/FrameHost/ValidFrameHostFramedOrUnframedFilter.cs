/*
 * Lets a pick accept an element only when its category's integer id is in a list fetched once, at
 * construction, from GLOBAL_STATE; reference picks are always refused.
 */
using System.Collections.Generic;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace MideLia.Revit.FramingExtensions4D.Classes.Selection.FrameHost
{
    public class ValidFrameHostFramedOrUnframedFilter : ISelectionFilter
    {
        private readonly List<int> _builtinCategoriesOfToolInt;

        public ValidFrameHostFramedOrUnframedFilter()
        {
            _builtinCategoriesOfToolInt = GLOBAL_STATE.GetBuiltinCategoriesOfToolInt(true);
        }

        public bool AllowElement(Element element)
        {
            try
            {
                // A null element, or any exception (for example an element whose Category is
                // null), falls through to the final return false.
                if (element != null) return _builtinCategoriesOfToolInt.Contains(element.Category.Id.IntegerValue);
            }
            catch
            {
                // ignored
            }

            return false;
        }

        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }
    }
}
