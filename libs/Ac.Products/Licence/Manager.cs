namespace Ac.Products.Licence
{
    /// <summary>
    /// Stand-in for the product's licence check. The real check is not part of this code; this
    /// one refuses every component, so licensed functions stay locked.
    /// </summary>
    public static class Manager
    {
        /// <summary>
        /// Always false: no package, installation, component id, key, setting or date passes.
        /// </summary>
        public static bool CheckLicence(Package package, InstalledPackageBase installedPackage, string componentId)
        {
            return false;
        }
    }
}
