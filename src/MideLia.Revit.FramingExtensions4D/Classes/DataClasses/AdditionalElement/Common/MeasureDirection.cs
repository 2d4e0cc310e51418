/*
 * Reference points from which an additional element's distance is measured; Localized members
 * carry a key and default caption.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common
{
    public enum MeasureDirection
    {
        [Localized("globalCaptionFromSelectedStud", "From Selected Stud")] FromSelected,
        [Localized("globalCaptionFromWallStart", "From Start of Wall")]    FromStart,
        [Localized("globalCaptionFromWallEnd", "From End of Wall")]      FromEnd,
        /// <summary>
        /// FromInsertedPoint has no Localized attribute, unlike the other four members.
        /// </summary>
        FromInsertedPoint,
        [Localized("globalCaptionFromSelectedExternalStud", "From Selected Main Frame Stud")] FromSelectedExternal,
    }
}
