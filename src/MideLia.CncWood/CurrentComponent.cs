/*
 * Resolves the running software's component and installed component from the package data that
 * CurrentPackage holds, keyed by CurrentComponentId.Id, and derives the software's data folder
 * from them. SetBitmapForMainButton first gives the button default icons. It can then replace the
 * large icon with an image file named by the component's "ImageFileName" parameter, and can
 * overlay an update badge. Failures while loading or badging images are swallowed, so the button
 * keeps whatever image it last had.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using MideLia.Revit.MenuBuilder;
using MideLia.CncWood.Properties;
using MideLia.Utilities;

namespace MideLia.CncWood
{
    class CurrentComponent
    {
        public static Ac.Products.Component Component;
        public static Ac.Products.InstalledComponent InstalledComponent;
        public static string ProgramDataFolder;

        /// <summary>
        /// This runs once, on first access to any CurrentComponent member, and also triggers
        /// CurrentPackage's constructor. If it throws, each later access to this type throws a
        /// TypeInitializationException.
        /// </summary>
        static CurrentComponent()
        {
            if (CurrentPackage.Package == null)
            {
                throw new Exception("Failed to load product information for software '" + CurrentComponentId.Id + "')");
            }

            Component = CurrentPackage.Package.Components.GetComponent(CurrentComponentId.Id);
            if (Component == null)
            {
                throw new Exception("Software '" + CurrentComponentId.Id + "' not found in product '" +
                                                    CurrentPackage.Package.Definition.Id + "')");
            }

            if (CurrentPackage.InstalledPackage == null)
            {
                throw new Exception("Failed to load installed product information for software '" + CurrentComponentId.Id + "')");
            }

            InstalledComponent = CurrentPackage.InstalledPackage.InstalledComponents.
                                               GetInstalledComponent(CurrentComponentId.Id);
            if (InstalledComponent == null)
            {
                throw new Exception("Installed Software '" + CurrentComponentId.Id +
                                    "' not found in product '" + CurrentPackage.InstalledPackage.Id + "')");
            }

            // For example, a ProgramLocation of C:\App gives C:\App\Data.
            ProgramDataFolder = Path.Combine(InstalledComponent.ProgramLocation, "Data");
        }

        internal static void SetBitmapForMainButton(DropDownButton mainButton, bool update)
        {
            // The defaults are set outside the try, so the button still has icons if the custom
            // image step fails; the small image is never replaced.
            mainButton.LargeImage = Resources.cnc32;
            mainButton.SmallImage = Resources.cnc16;

            try
            {
                var fileLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                // This access can throw if CurrentComponent failed to initialise; the empty catch
                // then leaves the defaults in place.
                var fileName = CurrentComponent.Component.Parameters.GetValue("ImageFileName");
                if (fileName != null)
                {
                    // If fileName is an absolute path, Path.Combine returns it unchanged, so the
                    // file need not lie beside the assembly.
                    var path = Path.Combine(fileLocation, fileName);
                    if (File.Exists(path))
                    {
                        var picture = new Bitmap(path);
                        mainButton.LargeImage = picture;
                    }
                }
            }
            catch
            {
            }

            if (update)
            {
                try
                {
                    // A property can't be passed by ref, so the image goes through a local that
                    // AddUpdateImage may replace.
                    var largeImage = mainButton.LargeImage;
                    ImageUtils.AddUpdateImage(ref largeImage, Resources.recommendedupdate32);
                    mainButton.LargeImage = new Bitmap(largeImage);
                }
                catch
                {
                }
            }
        }
    }

    class CurrentComponentId
    {
        /// <summary>
        /// The same id keys both the component definition and the installed component lookups, and
        /// appears in every load error.
        /// </summary>
        public static string Id = "8412FA29-2718-44D8-882E-430C26441F40";
    }
}
