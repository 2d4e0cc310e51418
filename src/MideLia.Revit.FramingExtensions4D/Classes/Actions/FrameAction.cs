/*
 * Actions for a framing host. PromtToSelectAction means the user is asked, as PreProccessFrameHost
 * does.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.Actions
{
    public enum FrameAction
    {
        Frame = 0,
        Skip = 1,
        Delete = 2,
        Update = 3,
        ClearAndReFrame = 4,
        DeleteAndReframe = 5,
        UpdateAndReframe = 6,
        SkipAll = 7,
        PromtToSelectAction = 8
    }
}
