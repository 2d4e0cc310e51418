using Autodesk.Revit.DB;

namespace MideLia.Revit.SortAndCope.Utilities
{
    /// <summary>The start and end extensions of structural framing members.</summary>
    public static class SortCopeUtilities
    {
        /// <summary>Sets how far the member runs past its start point; false when it has no such parameter.</summary>
        public static bool SetStartExtension(this FamilyInstance beam, double extension)
        {
            return SetDouble(beam, BuiltInParameter.START_EXTENSION, extension);
        }

        /// <summary>Sets how far the member runs past its end point; false when it has no such parameter.</summary>
        public static bool SetEndExtension(this FamilyInstance beam, double extension)
        {
            return SetDouble(beam, BuiltInParameter.END_EXTENSION, extension);
        }

        private static bool SetDouble(Element element, BuiltInParameter builtIn, double value)
        {
            var parameter = element?.get_Parameter(builtIn);
            if (parameter == null || parameter.IsReadOnly)
                return false;
            return parameter.Set(value);
        }
    }
}
