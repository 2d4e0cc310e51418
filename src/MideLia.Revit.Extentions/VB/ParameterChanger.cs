using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.ElementUtils;

namespace MideLia.Revit.Extentions.VB
{
    /// <summary>
    /// Copies parameter values from one element to another (e.g. from a host to the detail placed
    /// on it). The table names the parameters to change, one a row: the first column is the source
    /// parameter name, a second column, when present and filled, the target parameter name.
    /// </summary>
    public class ParameterChanger
    {
        private readonly DataTable _table;

        public ParameterChanger(DataTable table)
        {
            _table = table;
        }

        /// <summary>The source parameter names the table lists, in row order, without blanks and repeats.</summary>
        public List<string> GetParametersNames()
        {
            return GetNamePairs().Select(p => p.Item2).Distinct().ToList();
        }

        /// <summary>
        /// Copies the parameters the table lists from source to target. With includeTypeParameters
        /// the source's type parameters are read where the instance has none of that name.
        /// Returns how many values were written.
        /// </summary>
        public int Change(Element source, Element target, bool includeTypeParameters)
        {
            return Copy(source, target, GetNamePairs(), includeTypeParameters);
        }

        /// <summary>
        /// Copies every source parameter of the group, but the excluded names, to the same-named
        /// parameters of the target. With includeTypeParameters the source's type parameters of
        /// the group are copied too. Returns how many values were written.
        /// </summary>
        public int Change(Element source, Element target, BuiltInParameterGroup group, IEnumerable<string> excludedParameterNames,
            bool includeTypeParameters)
        {
            if (source == null || target == null)
                return 0;
            var excluded = new HashSet<string>(excludedParameterNames ?? Enumerable.Empty<string>());
            var parameters = source.GetOrderedParameters().AsEnumerable();
            var type = includeTypeParameters ? source.Document.GetElement(source.GetTypeId()) : null;
            if (type != null)
                parameters = parameters.Concat(type.GetOrderedParameters());
            var names = parameters.Where(p => p.Definition.ParameterGroup == group && !excluded.Contains(p.Definition.Name))
                .Select(p => p.Definition.Name).Distinct();
            return Copy(source, target, names.Select(n => Tuple.Create(n, n)), includeTypeParameters);
        }

        private IEnumerable<Tuple<string, string>> GetNamePairs()
        {
            if (_table == null || _table.Columns.Count == 0)
                yield break;
            foreach (DataRow row in _table.Rows)
            {
                var sourceName = Convert.ToString(row[0]);
                if (string.IsNullOrWhiteSpace(sourceName))
                    continue;
                var targetName = _table.Columns.Count > 1 ? Convert.ToString(row[1]) : null;
                yield return Tuple.Create(string.IsNullOrWhiteSpace(targetName) ? sourceName : targetName, sourceName);
            }
        }

        /// <summary>Pairs are (target name, source name), as ParameterUtils.CopyParameterValues takes them.</summary>
        private static int Copy(Element source, Element target, IEnumerable<Tuple<string, string>> pairs, bool includeTypeParameters)
        {
            if (source == null || target == null)
                return 0;
            var type = includeTypeParameters ? source.Document.GetElement(source.GetTypeId()) : null;
            var count = 0;
            foreach (var pair in pairs)
            {
                var value = source.GetParameterValue(pair.Item2) ?? type?.GetParameterValue(pair.Item2);
                if (value != null && target.SetParameterValue(pair.Item1, value))
                    count++;
            }
            return count;
        }
    }
}
