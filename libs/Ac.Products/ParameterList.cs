using System.Collections.Generic;

namespace Ac.Products
{
    /// <summary>
    /// The parameters of a component, searchable like any list and readable by key.
    /// </summary>
    public class ParameterList : List<Parameter>
    {
        /// <summary>
        /// Value of the first parameter with this key, or null when there is none.
        /// </summary>
        public string GetValue(string key)
        {
            var parameter = Find(x => x.Key == key);
            return parameter?.Value;
        }
    }
}
