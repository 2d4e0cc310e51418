using System.IO;

namespace Ac.Products
{
    /// <summary>
    /// Works out what of a package is installed from the location of a running assembly.
    /// </summary>
    public static class InstalledPackageAnalizer
    {
        /// <summary>
        /// The package installed in the folder of assemblyLocation: every component of the package
        /// runs from that folder. Returns null when the package is null or the assembly's file
        /// does not exist.
        /// </summary>
        public static InstalledPackageBase GetInstalledPackage(Package package, string assemblyLocation)
        {
            if (package == null || string.IsNullOrEmpty(assemblyLocation) || !File.Exists(assemblyLocation))
            {
                return null;
            }

            var folder = Path.GetDirectoryName(assemblyLocation);
            var installed = new InstalledPackageBase
            {
                Id = package.Definition?.Id
            };
            foreach (var component in package.Components)
            {
                installed.InstalledComponents.Add(new InstalledComponent
                {
                    Id = component.Definition?.Id,
                    ProgramLocation = folder
                });
            }

            return installed;
        }
    }
}
