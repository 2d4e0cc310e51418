/*
 * Defines the sheathing dimensions tab and a T connection tab. Each sets TAG, a localized caption,
 * an image folder and a base name, then calls SetDefaultImages so the default 2D and 3D paths use
 * those values.
 */
using System.Text;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs
{
	/// <summary>
	/// Hovering a horizontal SheatingDimensions record, DisplayImage "2", shows
	/// SheathingDimensionsTree_Tab1_2D_2.png; leaving restores SheathingDimensionsTree_Tab1_2D.png.
	/// </summary>
	public class SheatingDimensionsTabProvider : MouseMoveChangeImageTabBase
	{
		public SheatingDimensionsTabProvider()
		{
			TAG = "SheathingDimensionsTree_Tab1";

			DisplayName = Ac.Mui.Localization.GetString(@"globalCaptionSheatingDimensions");

			BaseImagePath = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component" + "\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\SheatingDimensions\\";

			BaseImageName = "SheathingDimensionsTree_Tab1";

			SetDefaultImages();
		}

		public void RefreshTabImages(SheathingConfigurationVM settings)
		{

		}
	}
	/// <summary>
	/// Uses the T folder and base name TConnectionTree_Tab1, and shares TAG
	/// "PartConnectionSettingsTab" with the L and end-connection tabs.
	/// </summary>
	public class ConnectionTabProvider : MouseMoveChangeImageTabBase
	{
		public ConnectionTabProvider()
		{
			TAG = "PartConnectionSettingsTab";

			DisplayName = Ac.Mui.Localization.GetString(@"globalCaptionTConnectionInnerSheating");

			BaseImagePath = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component" + "\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\T\\";

			BaseImageName = "TConnectionTree_Tab1";

			SetDefaultImages();
		}

		public void RefreshTabImages(SheathingConfigurationVM settings)
		{

		}
	}
}
