using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace MideLia.ElementExtentions
{
    /// <summary>
    /// One element as the element browser lists it: the element, its document and name, and
    /// (when read) the shown values of its parameters by parameter name. Two infos are equal when
    /// they stand for the same element of the same document.
    /// </summary>
    public class ElementInfoCS
    {
        public ElementInfoCS(Element element, bool readParameters)
        {
            Element = element;
            Name = element.Name;
            Values = new Dictionary<string, string>();
            if (readParameters)
            {
                foreach (Parameter parameter in element.Parameters)
                {
                    Values[parameter.Definition.Name] = parameter.StorageType == StorageType.String
                        ? parameter.AsString()
                        : parameter.AsValueString();
                }
            }
        }

        public Element Element { get; }

        public string Name { get; }

        /// <summary>
        /// The shown value of each read parameter, by parameter name.
        /// </summary>
        public Dictionary<string, string> Values { get; }

        public override bool Equals(object obj)
        {
            var other = obj as ElementInfoCS;
            return other != null && other.Element.Id == Element.Id && ReferenceEquals(other.Element.Document, Element.Document);
        }

        public override int GetHashCode()
        {
            return Element.Id.GetHashCode();
        }

        /// <summary>
        /// The element that hosts this one: a family instance's host, or for a part the element
        /// it was made from; null when it has none.
        /// </summary>
        public static Element GetHostElement(Element element)
        {
            var instance = element as FamilyInstance;
            if (instance != null)
                return instance.Host;
            var part = element as Part;
            if (part != null)
            {
                foreach (var linkId in part.GetSourceElementIds())
                {
                    var source = element.Document.GetElement(linkId.HostElementId);
                    if (source != null)
                        return source;
                }
            }
            return null;
        }
    }
}
