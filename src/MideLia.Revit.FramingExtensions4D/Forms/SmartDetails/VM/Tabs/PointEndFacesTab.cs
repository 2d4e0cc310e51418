/*
 * Sets up the point end faces tab by giving the shared mouse-move image tab base its tag and
 * image.
 */
using System.Runtime.InteropServices;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
	public class PointEndFacesTab : MouseMoveChangeImageTabBase
	{
		/// <summary>
		/// Native GDI call that releases a GDI object handle.
		/// </summary>
		[DllImport("gdi32.dll")]
		public static extern bool DeleteObject(System.IntPtr hObject);

		public PointEndFacesTab()
		{
			TAG = "PointEndFacesTab";

			TabInnerImage = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\\" +
				"Forms\\SmartDetails\\Resources\\Images\\Tabs\\PointEndFacesTree_Tab1_2D_X.png";
		}
	}
}
