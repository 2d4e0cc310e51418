/*
 * Contract for transferring a set of elements of type T from one Revit document to another.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Assembly.TemplateProject.Transfer
{
    public interface IElementTransfer<T> where T : Element
    {
        void Transfer(Document fromDocument, Document toDocument, IEnumerable<T> elements);
    }
}
