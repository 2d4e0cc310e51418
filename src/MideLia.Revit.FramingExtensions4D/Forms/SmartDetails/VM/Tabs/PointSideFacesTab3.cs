/*
 * Sets up the side faces tab for detail priority 3 with its tag, a localized caption and the side
 * faces image.
 */
using System.Runtime.InteropServices;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
	public class PointSideFacesTab3 : MouseMoveChangeImageTabBase
	{
		/// <summary>
		/// Declares the GDI DeleteObject function, which frees a GDI handle and returns whether
		/// that succeeded.
		/// </summary>
		[DllImport("gdi32.dll")]
		public static extern bool DeleteObject(System.IntPtr hObject);

		public PointSideFacesTab3()
		{
			TAG = "PointSideFacesTab3";

			DisplayName = Ac.Mui.Localization.GetString("labelDetailPriority", "Detail Priority") + " 3";

			TabInnerImage = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\\" +
				"Forms\\SmartDetails\\Resources\\Images\\Tabs\\PointSideFacesTree_Tab1_2D_X.png";
		}
	}
}
