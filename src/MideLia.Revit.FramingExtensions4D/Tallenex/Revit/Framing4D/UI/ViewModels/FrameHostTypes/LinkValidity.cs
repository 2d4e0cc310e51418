/*
 * Validity of a link: valid, not valid, or not valid but allowed.
 */
namespace Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes
{
    public enum LinkValidity
    {
        Valid = 0,
        NotValid = 1,
        AlowedNotWalid = 2
    }
}
