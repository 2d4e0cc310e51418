/*
 * Opening frame info entry; the second constructor sets its tag and visibility, visible by
 * default.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

public class CommWindowWidthTab : DefaultOpeningFrameInfoBase
{
  public CommWindowWidthTab()
  {
  }

  public CommWindowWidthTab(string tag, bool isVisible = true)
  {
    TAG = tag;
    IsVisible = isVisible;
  }
}
