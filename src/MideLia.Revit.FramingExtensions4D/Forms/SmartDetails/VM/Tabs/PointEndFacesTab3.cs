/*
 * Sets up the third-priority end faces tab with its tag, a localized caption and the same image as
 * the other end faces tabs.
 */
using System.Runtime.InteropServices;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
	public class PointEndFacesTab3 : MouseMoveChangeImageTabBase
	{
		[DllImport("gdi32.dll")]
		public static extern bool DeleteObject(System.IntPtr hObject);

		public PointEndFacesTab3()
		{
			TAG = "PointEndFacesTab3";
			// The number suffix is concatenated outside the localized string, so it stays " 3" in
			// every language.
			DisplayName = Ac.Mui.Localization.GetString("labelDetailPriority", "Detail Priority") + " 3";

			TabInnerImage = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\\" +
				"Forms\\SmartDetails\\Resources\\Images\\Tabs\\PointEndFacesTree_Tab1_2D_X.png";
		}
	}
}
