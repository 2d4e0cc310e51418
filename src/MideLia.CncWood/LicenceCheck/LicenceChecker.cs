namespace MideLia.CncWood.LicenceCheck
{
    /// <summary>
    /// The check every CNC command makes before it does anything: the product information must
    /// load and the licence of this component must be valid.
    /// </summary>
    public static class LicenceChecker
    {
        public static bool Check()
        {
            return CheckCurrentPackageAndSoftware.Check() && CurrentPackage.CheckLicence();
        }
    }
}
