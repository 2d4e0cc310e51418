/*
 * Sets up the fourth-priority end faces tab with its tag, a localized "Detail Priority 4" caption
 * and the shared end faces image.
 */
using System.Runtime.InteropServices;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
	public class PointEndFacesTab4 : MouseMoveChangeImageTabBase
	{
		[DllImport("gdi32.dll")]
		public static extern bool DeleteObject(System.IntPtr hObject);

		public PointEndFacesTab4()
		{
			TAG = "PointEndFacesTab4";

			DisplayName = Ac.Mui.Localization.GetString("labelDetailPriority", "Detail Priority") + " 4";

			// Pack URI to an image compiled into this assembly as a resource, used by all four end
			// faces tabs.
			TabInnerImage = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\\" +
				"Forms\\SmartDetails\\Resources\\Images\\Tabs\\PointEndFacesTree_Tab1_2D_X.png";
		}
	}
}
