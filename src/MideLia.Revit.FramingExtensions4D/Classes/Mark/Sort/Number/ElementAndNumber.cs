using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Mark.Sort.Number
{
    /// <summary>
    /// An element with the number a numbering strategy gave it.
    /// </summary>
    public class ElementAndNumber
    {
        public ElementAndNumber(Element element, int number)
        {
            Element = element;
            Number = number;
        }

        public Element Element { get; }

        public int Number { get; }
    }
}
