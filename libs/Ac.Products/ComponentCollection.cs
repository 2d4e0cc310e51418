using System;
using System.Collections.Generic;

namespace Ac.Products
{
    /// <summary>
    /// The components of a package.
    /// </summary>
    public class ComponentCollection : List<Component>
    {
        /// <summary>
        /// The component with this id (compared without case), or null.
        /// </summary>
        public Component GetComponent(string id)
        {
            return Find(x => string.Equals(x.Definition?.Id, id, StringComparison.OrdinalIgnoreCase));
        }
    }
}
