/*
 * Sets up the side faces tab for detail priority 2 with its tag, a localized caption and the side
 * faces image.
 */
using System.Runtime.InteropServices;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
	public class PointSideFacesTab2 : MouseMoveChangeImageTabBase
	{
		[DllImport("gdi32.dll")]
		public static extern bool DeleteObject(System.IntPtr hObject);

		public PointSideFacesTab2()
		{
			TAG = "PointSideFacesTab2";

			// Gives, for example, "Detail Priority 2": only the label is looked up by key, and the
			// number is appended as plain text.
			DisplayName = Ac.Mui.Localization.GetString("labelDetailPriority", "Detail Priority") + " 2";

			TabInnerImage = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\\" +
				"Forms\\SmartDetails\\Resources\\Images\\Tabs\\PointSideFacesTree_Tab1_2D_X.png";
		}
	}
}
