using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.ElementExtentions;
using MideLia.Utilities.AppDomainUtils;

namespace MideLia.Revit.Extentions.UValue
{
    /// <summary>
    /// Decides which parameters of framing and truss types the element browser edits and writes
    /// edited values to the elements. The column order the user left is kept in the data file
    /// (in the tool's application data folder) and used again the next time.
    /// </summary>
    public class UValueElementInfoControlerTruss
    {
        public UValueElementInfoControlerTruss(string dataFileName)
        {
            DataFileName = dataFileName;
        }

        public string DataFileName { get; }

        /// <summary>
        /// The editable parameters (text, number or integer, not read-only) of the elements: the
        /// saved ones first in their saved order, then the others by name.
        /// </summary>
        public List<string> GetColumns(IEnumerable<ElementInfoCS> elements)
        {
            var editable = elements
                .SelectMany(x => x.Element.Parameters.Cast<Parameter>())
                .Where(IsEditable)
                .Select(x => x.Definition.Name)
                .Distinct()
                .OrderBy(x => x)
                .ToList();
            var saved = ApplicationData.DeserializeXml(typeof(List<string>), DataFileName, true) as List<string> ?? new List<string>();
            return saved.Where(editable.Contains).Concat(editable.Where(x => !saved.Contains(x))).ToList();
        }

        /// <summary>
        /// Keeps the column order for the next time.
        /// </summary>
        public void SaveColumns(List<string> columns)
        {
            ApplicationData.SerializeXml(columns, DataFileName);
        }

        /// <summary>
        /// Writes a shown value to the element's parameter (text as is, numbers as the host
        /// shows them); false when the element has no such editable parameter or the text does
        /// not parse.
        /// </summary>
        public bool SetValue(ElementInfoCS info, string parameterName, string value)
        {
            var parameter = info.Element.LookupParameter(parameterName);
            if (parameter == null || !IsEditable(parameter))
            {
                return false;
            }
            var done = parameter.StorageType == StorageType.String ? parameter.Set(value ?? string.Empty) : parameter.SetValueString(value ?? string.Empty);
            if (done)
            {
                info.Values[parameterName] = value;
            }
            return done;
        }

        private static bool IsEditable(Parameter parameter)
        {
            return !parameter.IsReadOnly && (parameter.StorageType == StorageType.String ||
                                             parameter.StorageType == StorageType.Double ||
                                             parameter.StorageType == StorageType.Integer);
        }
    }
}
