using Autodesk.Revit.DB;

namespace MideLia.Geometry
{
    /// <summary>Reading an element's location curve and its direction.</summary>
    public static class LocationUtils
    {
        /// <summary>The curve of the element's location, or null when it is not placed by a curve.</summary>
        public static Curve GetLocationCurveCurve(this Element element)
        {
            var location = element?.Location as LocationCurve;
            return location?.Curve;
        }

        /// <summary>A copy of the element's location line, or null when it is not placed by a line.</summary>
        public static Line GetLocationCurveLineAsCopy(this Element element)
        {
            var line = GetLocationCurveCurve(element) as Line;
            if (line == null)
                return null;
            return line.IsBound
                ? Line.CreateBound(line.GetEndPoint(0), line.GetEndPoint(1))
                : Line.CreateUnbound(line.Origin, line.Direction);
        }

        /// <summary>The unit vector from the start to the end of the element's location curve.</summary>
        public static XYZ GetVectorOfElementLocationCurve(this Element element)
        {
            var curve = GetLocationCurveCurve(element);
            return curve?.GetVectorOfCurve();
        }

        /// <summary>The direction of the element's location line.</summary>
        public static XYZ GetVectorOfElementLocationLine(this Element element)
        {
            var line = GetLocationCurveCurve(element) as Line;
            if (line == null)
                return GetVectorOfElementLocationCurve(element);
            return line.Direction.Normalize();
        }

        /// <summary>Moves the element onto the curve (its location curve is replaced); false when it is not placed by a curve.</summary>
        public static bool SetLocationCurveCurve(this Element element, Curve curve)
        {
            var location = element?.Location as LocationCurve;
            if (location == null || curve == null)
                return false;
            location.Curve = curve;
            return true;
        }

        /// <summary>The curve of the element's location (same as GetLocationCurveCurve).</summary>
        public static Curve GetLocationCurve(this Element element)
        {
            return GetLocationCurveCurve(element);
        }
    }
}
