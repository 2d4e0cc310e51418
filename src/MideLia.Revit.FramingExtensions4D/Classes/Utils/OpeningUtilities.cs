using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Utils
{
    public static class OpeningUtilities
    {
        /// <summary>
        /// Width and height of an opening family instance: from the instance's width and height
        /// parameters, else from its type's; a size not found keeps the value passed in.
        /// </summary>
        public static void GetWidthAndHeight(FamilyInstance opening, ref double width, ref double height)
        {
            if (opening == null)
            {
                return;
            }
            width = ReadSize(opening, BuiltInParameter.FAMILY_WIDTH_PARAM, "Width", width);
            height = ReadSize(opening, BuiltInParameter.FAMILY_HEIGHT_PARAM, "Height", height);
        }

        private static double ReadSize(FamilyInstance opening, BuiltInParameter builtIn, string name, double fallback)
        {
            Parameter parameter = opening.get_Parameter(builtIn) ?? opening.LookupParameter(name);
            if (parameter == null || !parameter.HasValue)
            {
                FamilySymbol symbol = opening.Symbol;
                parameter = symbol?.get_Parameter(builtIn) ?? symbol?.LookupParameter(name);
            }
            return parameter != null && parameter.HasValue && parameter.StorageType == StorageType.Double
                ? parameter.AsDouble()
                : fallback;
        }
    }
}
