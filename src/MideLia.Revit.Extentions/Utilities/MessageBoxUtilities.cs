using System.Windows.Forms;
using MideLia.Common.UI;
using MideLia.Utilities.AppDomainUtils;

namespace MideLia.Revit.Extentions.Utilities
{
    /// <summary>
    /// Tells the user something with an OK message box titled with the product's name.
    /// </summary>
    public static class MessageBoxUtilities
    {
        /// <summary>
        /// Shows the message with the icon. With hideProgress a running progress steps aside while
        /// the box is open; with ownedByHost the box stays in front of the host's main window.
        /// </summary>
        public static DialogResult ShowMessage1(string message, MessageBoxIcon icon, bool hideProgress = false, bool ownedByHost = true)
        {
            if (hideProgress)
            {
                ProgressUtilities.Hide();
            }
            try
            {
                string title = ConfigAppDomain.GetComponentDisplayName();
                return ownedByHost
                    ? MessageBox.Show(new RevitOwnerWindowHandler(), message, title, MessageBoxButtons.OK, icon)
                    : MessageBox.Show(message, title, MessageBoxButtons.OK, icon);
            }
            finally
            {
                if (hideProgress)
                {
                    ProgressUtilities.Show();
                }
            }
        }
    }
}
