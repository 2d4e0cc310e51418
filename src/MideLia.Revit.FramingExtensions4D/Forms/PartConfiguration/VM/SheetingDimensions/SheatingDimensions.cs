/*
 * Holds a vertical and a horizontal sheet size record and gives each a caption and image keys for
 * display. InitDisplayAttributes uses the sheathing caption for each direction, or the plain
 * direction caption when isPart is true. It sets DisplayImage to "2" for horizontal and "1" for
 * vertical, and clears DisplayImageSecondary.
 */
using System.Text;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.View;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.SheetingDimensions
{
	public class SheatingDimensions
	{
		private SheetDimensions _vertical = new SheetDimensions();
		private SheetDimensions _horizontal = new SheetDimensions();

		public SheatingDimensions()
		{

		}

		public SheetDimensions Vertical
		{
			get { return _vertical; }
			set { _vertical= value; }
		}

		public SheetDimensions Horizontal
		{
			get { return _horizontal; }
			set { _horizontal= value; }
		}

		public void InitDisplayAttributes(bool isPart)
		{
			Horizontal.DisplayName = Ac.Mui.Localization.GetString(@"globalCaptionHorizontalSheating");
			if(isPart)
				Horizontal.DisplayName = Ac.Mui.Localization.GetString(@"globalCaptionHorizontal");


			// When a tab built on MouseMoveChangeImageTabBase receives this record on mouse enter,
			// the key "2" becomes the suffix of its 2D image (BaseImageName + "_2D_2.png"). The
			// empty secondary key makes the 3D image fall back to BaseImageName + "_3D.png".
			Horizontal.DisplayImage = "2";
			Horizontal.DisplayImageSecondary = "";

			Vertical.DisplayName = Ac.Mui.Localization.GetString(@"globalCaptionVerticalSheating");
			if(isPart)
				Vertical.DisplayName = Ac.Mui.Localization.GetString(@"globalCaptionVertical");

			Vertical.DisplayImage = "1";
			Vertical.DisplayImageSecondary = "";
		}
	}
}
