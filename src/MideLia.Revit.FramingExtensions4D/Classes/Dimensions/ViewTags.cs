using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Dimensions
{
    /// <summary>
    /// The tags made in a view while it is annotated, by the element they tag, so later passes
    /// don't tag an element a second time.
    /// </summary>
    public class ViewTags
    {
        private readonly Dictionary<int, IndependentTag> _tagsByElement = new Dictionary<int, IndependentTag>();

        public IEnumerable<IndependentTag> Tags => _tagsByElement.Values.ToList();

        public bool IsTagged(Element element)
        {
            return element != null && _tagsByElement.ContainsKey(element.Id.IntegerValue);
        }

        public void Add(Element element, IndependentTag tag)
        {
            if (element != null && tag != null)
            {
                _tagsByElement[element.Id.IntegerValue] = tag;
            }
        }
    }
}
