/*
 * Chooses the output folder for this export format. When the configuration names a chosen folder,
 * that stored path is returned directly. Otherwise a folder named from the project name and a
 * timestamp is created under the project directory, with an object-number subfolder created inside
 * it. The result is checked for write permission, and each failure shows a warning and leaves an
 * empty string as the result.
 */
using System.IO;
using System.Windows.Forms;
using Ac.Mui;
using MideLia.Revit.FramingExtensions4D.Classes.Library;
using MideLia.CncUtils.ExportDestination.Model;
using MideLia.CncWood.ExporterConfiguration;
using MideLia.ElementExtentions;
using MideLia.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using MideLia.Revit.Extentions.Utilities;
using MideLia.Utilities;

namespace MideLia.CncWood.Service.CncDataFormat
{
	public class FolderCreatorRandekRCS : FolderCreatorGeneral
	{
		public FolderCreatorRandekRCS( DocumentContainer docH, HostType exportedHostType, FrameAnalyzerConfiguration frameAnalyzerConfig )
			: base( docH, exportedHostType, frameAnalyzerConfig )
		{
		}

		public override string Create()
		{
			var config = FrameAnalyzerConfig?.ExportConfig;
			// A missing configuration or location falls back to Revit, so only an explicit Folder
			// setting takes this early exit, which skips creation and the permission check. The
			// first item is cast to SelectItemModel<string>.
			if( ( config?.ExportPersistanceLocation?.ExportDirectoryType ?? CncExportDirectoryLocation.Revit ) == CncExportDirectoryLocation.Folder ) return ( (SelectItemModel<string>)config.ExportPersistanceLocation.Items[0] ).Item;

			var path = config?.ProjectNameValue;

			// A null project name concatenates as empty, giving just an underscore and the
			// timestamp.
			path += "_" + StringUtils.GetTimeStampWithMinutes();

			path = Path.Combine( DocH.CurrentProjectDirectory, path );
			var createDirectoryWithNumber = InputOutputUtilities.CreateDirectoryWithNumber( ref path );
			if( !createDirectoryWithNumber )
			{
				ProgressUtilities.Hide();
				MessageBox.Show( string.Format( Localization.GetString( "messageNoPermissionsToCreate" ), DocH.CurrentProjectDirectory ), Localization.GetString( "commandExportToCnc" ),
					MessageBoxButtons.OK, MessageBoxIcon.Warning );

				path = "";
			}

			// A null object number becomes an empty segment, so Path.Combine leaves path unchanged
			// for the second creation.
			path = Path.Combine( path, config?.ObjectNumberValue ?? "" );
			if( !InputOutputUtilities.CreateDirectoryWithNumber( ref path ) )
			{
				ProgressUtilities.Hide();
				MessageBox.Show( string.Format( Localization.GetString( "messageNoPermissionsToCreate" ), DocH.CurrentProjectDirectory ), Localization.GetString( "commandExportToCnc" ),
					MessageBoxButtons.OK, MessageBoxIcon.Warning );

				path = "";
			}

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
