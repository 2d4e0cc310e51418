using System;
using System.Collections.Generic;

namespace Ac.Products
{
    /// <summary>
    /// The installed components of an installed package.
    /// </summary>
    public class InstalledComponentCollection : List<InstalledComponent>
    {
        /// <summary>
        /// The installed component with this id (compared without case), or null.
        /// </summary>
        public InstalledComponent GetInstalledComponent(string id)
        {
            return Find(x => string.Equals(x.Id, id, StringComparison.OrdinalIgnoreCase));
        }
    }
}
