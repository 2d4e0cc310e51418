using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Common.ValueProviders.Interfaces;

namespace MideLia.Revit.FramingDimensioning.Common.Selectors
{
    /// <summary>
    /// The model elements visible in the view: annotations (dimensions, text, the view's own
    /// elements), types and elements without a category are left out.
    /// </summary>
    public class ElementsSelectorFromView
    {
        private readonly IProvider<View> _viewProvider;

        public ElementsSelectorFromView(IProvider<View> viewProvider)
        {
            _viewProvider = viewProvider;
        }

        public IEnumerable<Element> Get()
        {
            var view = _viewProvider.Provide();
            return new FilteredElementCollector(view.Document, view.Id)
                .WhereElementIsNotElementType()
                .Where(e => e.Category != null && !e.ViewSpecific && !(e is View) && !(e is Dimension))
                .ToList();
        }
    }
}
