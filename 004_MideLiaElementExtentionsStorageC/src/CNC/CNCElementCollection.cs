using Autodesk.Revit.DB;

namespace MideLia.ElementExtentions.StorageClasses.CNC
{
    /// <summary>
    /// Reads the CNC identification of an element: its sort mark (the name the numbering gives a
    /// framed panel) and its CNC part number.
    /// </summary>
    public static class CNCElementCollection
    {
        /// <summary>
        /// The name of the parameter the numbering writes the sort mark of a panel to.
        /// </summary>
        public const string FM_SortMarkParameterName = "FM Sort Mark";

        /// <summary>
        /// The name of the parameter holding the CNC part number of a member.
        /// </summary>
        public const string CNCPartNumberParameterName = "CNC Part Number";

        /// <summary>
        /// The sort mark of the element. When it is empty and markWhenEmpty is set, the element's
        /// Mark is used instead, and when that is empty too, its id; otherwise an empty string.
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

            string mark = ReadString(element.get_Parameter(BuiltInParameter.ALL_MODEL_MARK));
            if (!string.IsNullOrWhiteSpace(mark))
            {
                return mark;
            }

            return element.Id.IntegerValue.ToString();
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

            string partNumber = ReadString(element.LookupParameter(CNCPartNumberParameterName));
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
