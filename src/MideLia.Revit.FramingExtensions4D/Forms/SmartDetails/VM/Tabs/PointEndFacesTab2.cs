/*
 * Same setup as the first end faces tab, plus a localized caption marking it as detail priority 2.
 */
using System.Runtime.InteropServices;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
	public class PointEndFacesTab2 : MouseMoveChangeImageTabBase
	{
		[DllImport("gdi32.dll")]
		public static extern bool DeleteObject(System.IntPtr hObject);

		public PointEndFacesTab2()
		{
			TAG = "PointEndFacesTab2";

			// Appends " 2" after the localized label, for example "Detail Priority 2" when the
			// English text is used.
			DisplayName = Ac.Mui.Localization.GetString("labelDetailPriority", "Detail Priority") + " 2";

			TabInnerImage = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\\" +
				"Forms\\SmartDetails\\Resources\\Images\\Tabs\\PointEndFacesTree_Tab1_2D_X.png";
		}
	}
}
