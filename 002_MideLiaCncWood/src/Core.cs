using System.IO;
using MideLia.ElementExtentions.StorageClasses.CNC.DataClasses;
using MideLia.Utilities.AppDomainUtils;

namespace MideLia.CncWood
{
    /// <summary>
    /// The machine the running CNC command exports for, and where the export configurations of
    /// that machine are kept. The command sets SawType before it opens a window or exports.
    /// </summary>
    public static class Core
    {
        public static CncType SawType { get; set; }

        /// <summary>
        /// Each machine type keeps its own configurations, in "CNC Export\&lt;machine type&gt;"
        /// under the add-in's application data folder; the folder is created when missing.
        /// </summary>
        public static string GetActiveConfigurationsLocation()
        {
            return ApplicationData.GetFolderInApplicationDataAndToolFolder(Path.Combine("CNC Export", SawType.ToString()));
        }
    }
}
