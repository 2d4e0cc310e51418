/*
 * Chooses the output folder for this export format. A configured folder is returned as stored.
 * Otherwise a new folder named after the project, the exported host type and a timestamp is
 * created under the project directory and checked for write permission, with a warning and an
 * empty result on failure.
 */
using System.IO;
using System.Windows.Forms;
using MideLia.Revit.FramingExtensions4D.Classes.Library;
using Ac.Mui;
using MideLia.CncUtils.ExportDestination.Model;
using MideLia.CncWood.ExporterConfiguration;
using MideLia.ElementExtentions;
using MideLia.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using MideLia.Revit.Extentions.Utilities;
using MideLia.Utilities;

namespace MideLia.CncWood.Service.CncDataFormat
{
	public class FolderCreatorWup : FolderCreatorGeneral
	{
		public FolderCreatorWup( DocumentContainer docH, HostType exportedHostType, FrameAnalyzerConfiguration frameAnalyzerConfig )
			: base( docH, exportedHostType, frameAnalyzerConfig )
		{
		}

		public override string Create()
		{
			var config = FrameAnalyzerConfig?.ExportConfig;
			if( ( config?.ExportPersistanceLocation?.ExportDirectoryType ?? CncExportDirectoryLocation.Revit ) == CncExportDirectoryLocation.Folder ) return ( (SelectItemModel<string>)config.ExportPersistanceLocation.Items[0] ).Item;

			var path = DocH.CurrentProjectFileNameWithoutExtension;

			// The project file name is preferred, and a missing or blank one falls back to the
			// configured project name.
			if( string.IsNullOrWhiteSpace( path ) ) path = config?.ProjectNameValue;

			var localization = CncFormatUtils.GetExportedHostTypeString( ExportedHostType );

			// For a file named House, this yields House_<host type string>_<timestamp>, which is
			// combined below with the project directory.
			path += "_" + localization;
			path += "_" + StringUtils.GetTimeStampWithMinutes();

			path = Path.Combine( DocH.CurrentProjectDirectory, path );
			if( !InputOutputUtilities.CreateDirectoryWithNumber( ref path ) )
			{
				ProgressUtilities.Hide();
				MessageBox.Show( string.Format( Localization.GetString( "messageNoPermissionsToCreate" ), DocH.CurrentProjectDirectory ), Localization.GetString( "commandExportToCnc" ),
					MessageBoxButtons.OK, MessageBoxIcon.Warning );

				path = "";
			}

			// Progress is hidden only while the message box is open and is shown again before
			// returning.
			if( !InputOutputUtilities.CheckWritePermissionsInApplicationDataFolder( path ) )
			{
				ProgressUtilities.Hide();
				MessageBox.Show( string.Format( Localization.GetString( "messageNoPermissionsForSave" ), path ), Localization.GetString( "commandExportToCnc" ),
					MessageBoxButtons.OK, MessageBoxIcon.Warning );
				ProgressUtilities.Show();
				path = "";
			}

			return path;
		}
	}
}
