/*
 * Lets hashed collections such as HashSet or Distinct match Revit lines by passing equality to
 * LineUtils and hashing the text of each line's two endpoints.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace MideLia.Geometry
{
    public class LineComparer : IEqualityComparer<Line>
    {
        public bool Equals(Line x, Line y)
        {
            return LineUtils.AreLinesEqual(x, y);
        }

        public int GetHashCode(Line obj)
        {
            try
            {
                // Joins the string forms of endpoints 0 and 1 in that order and hashes the result.
                return (CurveUtils.GetEndPoint(obj, 0).ToString() + CurveUtils.GetEndPoint(obj, 1).ToString()).GetHashCode();
            }
            catch
            { }
            // Used when reading either endpoint throws an exception.
            return obj.GetHashCode();
        }
    }
}
