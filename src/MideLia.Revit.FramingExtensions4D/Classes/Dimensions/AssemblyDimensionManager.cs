using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Dimensions
{
    /// <summary>
    /// Annotates assembly views.
    /// </summary>
    public static class AssemblyDimensionManager
    {
        /// <summary>
        /// Tags each element in view v with the given tag type (the category's default tag type
        /// when tagTemplate is null), the head at the middle of the element. Elements already in
        /// tags, or already tagged in the view, are skipped unless retagTaggedElements. An element
        /// that can't be tagged is left out. Returns tags with the new tags added (a new ViewTags
        /// when tags is null).
        /// </summary>
        public static ViewTags CreateTags(Document doc, View v, TagMode tagMode, bool addLeader, TagOrientation tagOrientation,
            List<Element> elements, bool retagTaggedElements, FamilySymbol tagTemplate, ViewTags tags)
        {
            tags = tags ?? new ViewTags();
            if (doc == null || v == null || elements == null)
            {
                return tags;
            }

            var taggedInView = new HashSet<int>(new FilteredElementCollector(doc, v.Id)
                .OfClass(typeof(IndependentTag))
                .Cast<IndependentTag>()
                .Select(x => x.TaggedLocalElementId.IntegerValue));

            foreach (var element in elements.Where(x => x != null))
            {
                if (!retagTaggedElements && (tags.IsTagged(element) || taggedInView.Contains(element.Id.IntegerValue)))
                {
                    continue;
                }
                var head = GetTagHead(element, v);
                if (head == null)
                {
                    continue;
                }
                try
                {
                    var tag = IndependentTag.Create(doc, v.Id, new Reference(element), addLeader, tagMode, tagOrientation, head);
                    if (tagTemplate != null)
                    {
                        tag.ChangeTypeId(tagTemplate.Id);
                    }
                    tags.Add(element, tag);
                    taggedInView.Add(element.Id.IntegerValue);
                }
                catch
                {
                }
            }
            return tags;
        }

        /// <summary>
        /// The middle of the element: of its location line, its location point, or its box in
        /// the view.
        /// </summary>
        private static XYZ GetTagHead(Element element, View v)
        {
            if (element.Location is LocationCurve locationCurve && locationCurve.Curve != null)
            {
                return locationCurve.Curve.Evaluate(0.5, true);
            }
            if (element.Location is LocationPoint locationPoint)
            {
                return locationPoint.Point;
            }
            var box = element.get_BoundingBox(v);
            return box == null ? null : (box.Min + box.Max) * 0.5;
        }
    }
}
