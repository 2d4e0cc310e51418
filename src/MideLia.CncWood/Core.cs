using System.IO;
using Autodesk.Revit.UI;
using MideLia.ElementExtentions.StorageClasses.CNC.DataClasses;
using MideLia.Utilities.AppDomainUtils;

namespace MideLia.CncWood
{
    /// <summary>
    /// The machine the running CNC command exports for, and where the export configurations of
    /// that machine are kept. The command sets SawType (ChooseSawType) before it opens a window or
    /// exports.
    /// </summary>
    public static class Core
    {
        /// <summary>
        /// The machine types a CNC command offers, one command link each: the saw lines, the two
        /// framing saws (Engel, Hundegger) and the frames with their details (sheathing and nailing).
        /// </summary>
        private static readonly CncType[] OfferedSawTypes =
        {
            CncType.KapLines, CncType.FramingSawEngel, CncType.FramingSawHundegger, CncType.FrameDetails
        };

        public static CncType SawType { get; set; }

        /// <summary>
        /// Each machine type keeps its own configurations, in "CNC Export\&lt;machine type&gt;"
        /// under the add-in's application data folder; the folder is created when missing.
        /// </summary>
        public static string GetActiveConfigurationsLocation()
        {
            return ApplicationData.GetFolderInApplicationDataAndToolFolder(Path.Combine("CNC Export", SawType.ToString()));
        }

        /// <summary>
        /// Asks which machine the command works for (a command link a machine type) and sets
        /// SawType; false when the user closes the dialog.
        /// </summary>
        public static bool ChooseSawType(string caption)
        {
            var dialog = new TaskDialog(caption) { MainInstruction = Ac.Mui.Localization.GetString("messageChooseMachine", "Machine") };
            for (var i = 0; i < OfferedSawTypes.Length; i++)
            {
                dialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink1 + i, OfferedSawTypes[i].ToString());
            }

            var index = (int)dialog.Show() - (int)TaskDialogResult.CommandLink1;
            if (index < 0 || index >= OfferedSawTypes.Length)
            {
                return false;
            }

            SawType = OfferedSawTypes[index];
            return true;
        }
    }
}
