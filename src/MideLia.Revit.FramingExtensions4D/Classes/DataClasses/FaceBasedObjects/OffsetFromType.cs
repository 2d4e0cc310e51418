/*
 * Reference from which an offset is measured; only the first four members carry a Localized key
 * and caption.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects
{
    public enum OffsetFromType
    {
        [Localized("globalCaptionHoleOffsetRight", "Right")]FromRight,
        [Localized("globalCaptionHoleOffsetCenter", "Center")]FromCenter,
        [Localized("globalCaptionHoleOffsetLeft", "Left")]FromLeft,
        [Localized("globalCaptionHoleOffsetLeftAndRight", "Left and Right")]FromLeftAndRight,
        /// <summary>
        /// The remaining six members name faces, flanges or frame sides and have no caption
        /// attached.
        /// </summary>
        FromClosedFace,
        FromOpenFace,
        FromExternalFlange,
        FromInternalFlange,
        FromFrameLeft,
        FromFrameRight
    }
}
