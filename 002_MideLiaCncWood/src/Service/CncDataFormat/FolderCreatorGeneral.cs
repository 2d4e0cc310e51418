using System.IO;
using System.Windows.Forms;
using Ac.Mui;
using MideLia.CncUtils.ExportDestination.Model;
using MideLia.CncWood.ExporterConfiguration;
using MideLia.ElementExtentions;
using MideLia.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using MideLia.Revit.Extentions.Utilities;
using MideLia.Revit.FramingExtensions4D.Classes.Library;
using MideLia.Utilities;

namespace MideLia.CncWood.Service.CncDataFormat
{
    /// <summary>
    /// Makes the folder the CNC files of an export are written to. The general rule: the folder
    /// chosen in the configuration, or else a new folder "&lt;project&gt;_&lt;timestamp&gt;" next to the
    /// project file. Machine-specific creators override Create.
    /// </summary>
    public class FolderCreatorGeneral
    {
        public FolderCreatorGeneral(DocumentContainer docH, HostType exportedHostType, FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            DocH = docH;
            ExportedHostType = exportedHostType;
            FrameAnalyzerConfig = frameAnalyzerConfig;
        }

        public DocumentContainer DocH { get; }

        public HostType ExportedHostType { get; }

        public FrameAnalyzerConfiguration FrameAnalyzerConfig { get; }

        /// <summary>
        /// The path of the folder made; empty when it could not be made or written to (the user
        /// is told why).
        /// </summary>
        public virtual string Create()
        {
            var config = FrameAnalyzerConfig?.ExportConfig;
            if ((config?.ExportPersistanceLocation?.ExportDirectoryType ?? CncExportDirectoryLocation.Revit) == CncExportDirectoryLocation.Folder)
            {
                return ((SelectItemModel<string>)config.ExportPersistanceLocation.Items[0]).Item;
            }

            var path = DocH.CurrentProjectFileNameWithoutExtension;
            if (string.IsNullOrWhiteSpace(path))
            {
                path = config?.ProjectNameValue;
            }

            path += "_" + StringUtils.GetTimeStampWithMinutes();
            path = Path.Combine(DocH.CurrentProjectDirectory, path);
            if (!InputOutputUtilities.CreateDirectoryWithNumber(ref path))
            {
                ProgressUtilities.Hide();
                MessageBox.Show(string.Format(Localization.GetString("messageNoPermissionsToCreate"), DocH.CurrentProjectDirectory), Localization.GetString("commandExportToCnc"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return "";
            }

            if (!InputOutputUtilities.CheckWritePermissionsInApplicationDataFolder(path))
            {
                ProgressUtilities.Hide();
                MessageBox.Show(string.Format(Localization.GetString("messageNoPermissionsForSave"), path), Localization.GetString("commandExportToCnc"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                ProgressUtilities.Show();
                return "";
            }

            return path;
        }
    }
}
