// Stands in for the host's API (Autodesk.Revit.DB.ElementId): the integer id of an element in a document.
using System;

namespace Autodesk.Revit.DB
{
    public class ElementId : IComparable<ElementId>, IEquatable<ElementId>
    {
        public ElementId(int id)
        {
            IntegerValue = id;
        }

        public ElementId(BuiltInCategory category)
        {
            IntegerValue = (int)category;
        }

        public int IntegerValue { get; }

        public static ElementId InvalidElementId => new ElementId(-1);

        public int CompareTo(ElementId other) => other == null ? 1 : IntegerValue.CompareTo(other.IntegerValue);

        public bool Equals(ElementId other) => !(other is null) && other.IntegerValue == IntegerValue;

        public override bool Equals(object obj) => Equals(obj as ElementId);

        public override int GetHashCode() => IntegerValue;

        public override string ToString() => IntegerValue.ToString(System.Globalization.CultureInfo.InvariantCulture);

        public static bool operator ==(ElementId left, ElementId right)
        {
            if (left is null)
            {
                return right is null;
            }
            return left.Equals(right);
        }

        public static bool operator !=(ElementId left, ElementId right) => !(left == right);
    }
}
