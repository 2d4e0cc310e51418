/*
 * Sets up the point side faces tab by giving the shared mouse-move image tab base its tag and the
 * side faces image.
 */
using System.Runtime.InteropServices;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
	public class PointSideFacesTab : MouseMoveChangeImageTabBase
	{
		[DllImport("gdi32.dll")]
		public static extern bool DeleteObject(System.IntPtr hObject);

		public PointSideFacesTab()
		{
			// No DisplayName is set here, unlike the numbered side faces tabs.
			TAG = "PointSideFacesTab";

			TabInnerImage = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\\" +
				"Forms\\SmartDetails\\Resources\\Images\\Tabs\\PointSideFacesTree_Tab1_2D_X.png";
		}
	}
}
