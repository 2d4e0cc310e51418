/*
 * Extension checks that sort ArrayFromTopBottom values into top-anchored and bottom-anchored
 * directions, each counting both its plain member and its higher-element-in-pair member.
 */
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
namespace MideLia.Revit.FramingExtensions4D.Classes.Mark;

public static class ArrayFromTopBottomUtils
{
    public static bool IsFromTop(this ArrayFromTopBottom enu)
    {
        return enu == ArrayFromTopBottom.FromHigherElementInPairFromTop ||
               enu == ArrayFromTopBottom.FromTop;
    }

    public static bool IsFromBottom(this ArrayFromTopBottom enu)
    {
        return enu == ArrayFromTopBottom.FromHigherElementInPairFromBottom ||
               enu == ArrayFromTopBottom.FromBottom;
    }

    /// <summary>
    /// Also accepts FromMiddle; None and the top values return false.
    /// </summary>
    public static bool IsFromBottomWithCenter(this ArrayFromTopBottom enu)
    {
        return IsFromBottom(enu) || enu == ArrayFromTopBottom.FromMiddle;
    }
}
