/*
 * Reports whether the product and software information can be loaded. It returns true when every
 * lookup succeeds; otherwise it shows a message and the exception details and returns false.
 */
using System;
using System.Windows.Forms;

namespace MideLia.CncWood {
    class CheckCurrentPackageAndSoftware {
        public static bool Check() {
            try {
                // Reading these values runs the CurrentPackage and CurrentComponent static
                // constructors, which throw when a lookup fails.
                var x1=CurrentPackage.Package.Definition.Id;
                var x2=CurrentPackage.InstalledPackage.Id;
                var x3 = CurrentComponent.Component.Definition.Id;
                var x4 = CurrentComponent.InstalledComponent.Id;

                return true;
            }
            catch (Exception ex){
                MessageBox.Show("Unable to load product information." + Environment.NewLine + "Please try to reinstall this product.");
                Ac.Gui.Forms.ExceptionHandler.Show(ex);
                return false;
            }
        }
    }
}
