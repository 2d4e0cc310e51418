namespace Ac.Products
{
    /// <summary>
    /// A package as installed on this machine: the package id and its installed components.
    /// </summary>
    public class InstalledPackageBase
    {
        public string Id { get; set; }

        public InstalledComponentCollection InstalledComponents { get; set; } = new InstalledComponentCollection();
    }
}
