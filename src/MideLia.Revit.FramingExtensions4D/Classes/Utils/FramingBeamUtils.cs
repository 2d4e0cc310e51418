using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// Section sizes of framing members and their types: B (width, "b"), H (depth, "h") and, for
    /// steel profiles, the flange width ("bf") and thickness ("tf"). A member's own (instance)
    /// value wins over its type's; a size the family does not have reads as 0.
    /// </summary>
    public static class FramingBeamUtils
    {
        public const string B_PARAMETER = "b";
        public const string H_PARAMETER = "h";
        public const string BF_PARAMETER = "bf";
        public const string TF_PARAMETER = "tf";

        public static double GetB(this Element element)
        {
            return GetSize(element, B_PARAMETER);
        }

        public static double GetH(this Element element)
        {
            return GetSize(element, H_PARAMETER);
        }

        public static double GetBf(Element element)
        {
            return GetSize(element, BF_PARAMETER);
        }

        public static double GetTF(Element element)
        {
            return GetSize(element, TF_PARAMETER);
        }

        /// <summary>
        /// The unit type of the type's B parameter (length when it has none).
        /// </summary>
        public static UnitType GetBParameterUnitType(this Element symbol)
        {
            return GetUnitType(symbol, B_PARAMETER);
        }

        public static UnitType GetHParameterUnitType(this Element symbol)
        {
            return GetUnitType(symbol, H_PARAMETER);
        }

        private static Parameter FindParameter(Element element, string name)
        {
            if (element == null)
            {
                return null;
            }
            Parameter parameter = element.LookupParameter(name) ?? element.LookupParameter(name.ToUpperInvariant());
            if (parameter == null && element is FamilyInstance instance && instance.Symbol != null)
            {
                parameter = instance.Symbol.LookupParameter(name) ?? instance.Symbol.LookupParameter(name.ToUpperInvariant());
            }
            return parameter;
        }

        private static double GetSize(Element element, string name)
        {
            Parameter parameter = FindParameter(element, name);
            if (parameter == null || parameter.StorageType != StorageType.Double)
            {
                return 0;
            }
            return parameter.AsDouble();
        }

        private static UnitType GetUnitType(Element element, string name)
        {
            Parameter parameter = FindParameter(element, name);
            return parameter?.Definition == null ? UnitType.UT_Length : parameter.Definition.UnitType;
        }
    }
}
