/*
 * Resolves a fixed export folder under a set root path and creates it when it is absent. It then
 * checks that folder for write permission. It returns the folder path, or an empty string after a
 * warning if creation or the check fails.
 */
using System.IO;
using System.Windows.Forms;
using Ac.Mui;
using MideLia.CncWood.ExporterConfiguration;
using MideLia.ElementExtentions;
using MideLia.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using MideLia.Revit.Extentions.Utilities;
using MideLia.Utilities;

namespace MideLia.CncWood.Service.CncDataFormat
{
	public class FolderCreatorDEBUG : FolderCreatorGeneral
	{
		public FolderCreatorDEBUG( DocumentContainer docH, HostType exportedHostType, FrameAnalyzerConfiguration frameAnalyzerConfig )
			: base( docH, exportedHostType, frameAnalyzerConfig )
		{
		}

		public override string Create()
		{
			const string name = @"eported";
			var currentPathDifferent = @"D:\_RevitprojetsAll_\[CNC Export]";
			var dir = Path.Combine( currentPathDifferent, name );
			// An existing folder is reused as is. Only a missing one goes through
			// CreateDirectoryWithNumber, which takes dir by ref and so may hand back a different
			// path.
			if( !Directory.Exists( dir ) ) if( !InputOutputUtilities.CreateDirectoryWithNumber( ref dir ) )
			{
				ProgressUtilities.Hide();
				MessageBox.Show( string.Format( Localization.GetString( "messageNoPermissionsToCreate" ), DocH.CurrentProjectDirectory ), Localization.GetString( "commandExportToCnc" ),
					MessageBoxButtons.OK, MessageBoxIcon.Warning );

				dir = "";
			}

			// This check also runs when a failed creation has already emptied dir.
			if( !InputOutputUtilities.CheckWritePermissionsInApplicationDataFolder( dir ) )
			{
				ProgressUtilities.Hide();
				MessageBox.Show( string.Format( Localization.GetString( "messageNoPermissionsForSave" ), dir ), Localization.GetString( "commandExportToCnc" ),
					MessageBoxButtons.OK, MessageBoxIcon.Warning );
				ProgressUtilities.Show();
				dir = "";
			}

			return dir;
		}
	}
}
