/*
 * Loads the product package definition once, in a static constructor that throws if it can't be
 * found. It then finds the installed package that matches it and the executing assembly's
 * location. CurrentComponent builds on these two fields. CheckLicence passes both fields, with the
 * component id, to the licence manager.
 */
using System;
using System.Reflection;
using Ac.Products;
using Ac.Products.Licence;

namespace MideLia.CncWood
{
    class CurrentPackage
    {
        public static Package Package;
        public static InstalledPackageBase InstalledPackage;

        static CurrentPackage()
        {
            Package = Package.Load();
            if (Package == null)
            {
                throw new Exception("Failed to load product information for software '" + CurrentComponentId.Id + "')");
            }

            InstalledPackage = InstalledPackageAnalizer.GetInstalledPackage(Package, Assembly.GetExecutingAssembly().Location);
            if (InstalledPackage == null)
            {
                throw new Exception("Failed to load installed product information for software '" + CurrentComponentId.Id + "')");
            }
        }

        /// <summary>
        /// If the static constructor failed, calling this throws a TypeInitializationException
        /// instead of returning.
        /// </summary>
        public static bool CheckLicence()
        {
            return Manager.CheckLicence(Package, InstalledPackage, CurrentComponentId.Id);
        }
    }
}
