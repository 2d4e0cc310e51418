using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace MideLia.ElementUtils
{
    /// <summary>Elements are equal when they have the same element id.</summary>
    public class ElementComparer<T> : IEqualityComparer<T> where T : Element
    {
        public bool Equals(T x, T y)
        {
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;
            // Only the ids decide equality; different objects with one id are equal.
            return x.Id == y.Id;
        }

        public int GetHashCode(T obj)
        {
            // Null hashes to 0. That matches Equals, where null only equals null.
            return obj?.Id.GetHashCode() ?? 0;
        }
    }
}
