/*
 * Returns a Revit document's elements for a type fixed at construction, passing that type to
 * GetElementsOfCategoryClass on each call.
 */
using System.Collections.Generic;
using MideLia.Common.ValueProviders.Interfaces;
using Autodesk.Revit.DB;
using MideLia.ElementUtils;



namespace MideLia.Common.ValueProviders.Implementations.ElementValues
{
    public class ElementsProviderOfType : IValueProvider<Document, List<Element>>
    {
        /// <summary>
        /// Set only in the constructor, so every Provide call filters by the same type.
        /// </summary>
        System.Type _type;

        public ElementsProviderOfType(System.Type type)
        {
            _type = type;
        }

        public List<Element> Provide(Document doc)
        {
            return doc.GetElementsOfCategoryClass(_type);
        }
    }
}
