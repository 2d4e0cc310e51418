/*
 * Contract that numbers a sequence of elements from a given start number and returns element and
 * number pairs.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace MideLia.Revit.FramingExtensions4D.Classes.Mark.Sort.Number
{
    public interface INumberingStrategy
    {
        IEnumerable<ElementAndNumber> NumberElements(IEnumerable<Element> elements, int startNumber);

    }
}
