using Autodesk.Revit.DB;

namespace MideLia.ElementExtentions.StorageClasses.CNC
{
    /// <summary>
    /// Reads the CNC identification of an element: its sort mark (the name the numbering gives a
    /// framed panel) and its CNC part number (its Mark).
    /// </summary>
    public static class CNCElementCollection
    {
        /// <summary>
        /// The name of the parameter the numbering writes the sort mark of a panel to.
        /// </summary>
        public const string FM_SortMarkParameterName = "FM Sort Mark";

        /// <summary>
        /// The sort mark of the element. When it is empty and markWhenEmpty is set, the element's
        /// Mark is used instead, and when that is empty too, its id; otherwise the empty sort mark.
        /// </summary>
        public static string GetFM_SortMark(this Element element, bool markWhenEmpty)
        {
            if (element == null)
            {
                return string.Empty;
            }

            string sortMark = ReadString(element.LookupParameter(FM_SortMarkParameterName));
            if (!string.IsNullOrWhiteSpace(sortMark) || !markWhenEmpty)
            {
                return sortMark ?? string.Empty;
            }

            return element.GetCNCPartNumberOrId();
        }

        /// <summary>
        /// The CNC part number of the element: its Mark (the number the CNC marking gives a
        /// member), trimmed; empty when it has none.
        /// </summary>
        public static string GetCNCPartNumber(this Element element)
        {
            return element == null ? string.Empty : (ReadString(element.get_Parameter(BuiltInParameter.ALL_MODEL_MARK)) ?? string.Empty).Trim();
        }

        /// <summary>
        /// The CNC part number of the element, or its id when it has none.
        /// </summary>
        public static string GetCNCPartNumberOrId(this Element element)
        {
            if (element == null)
            {
                return string.Empty;
            }

            string partNumber = element.GetCNCPartNumber();
            return string.IsNullOrWhiteSpace(partNumber) ? element.Id.IntegerValue.ToString() : partNumber;
        }

        private static string ReadString(Parameter parameter)
        {
            if (parameter == null || !parameter.HasValue)
            {
                return null;
            }

            return parameter.StorageType == StorageType.String ? parameter.AsString() : parameter.AsValueString();
        }
    }
}
