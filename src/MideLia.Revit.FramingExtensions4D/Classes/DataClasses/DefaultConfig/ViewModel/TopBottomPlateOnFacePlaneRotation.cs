/*
 * Which plates the face plane rotation covers, bottom, top, both or none, each with a Localized
 * caption.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    public enum TopBottomPlateOnFacePlaneRotation
    {
        [Localized("x", "Bottom")]
        BottomPlate,
        [Localized("x", "Top")]
        TopPlate,
        [Localized("x", "Top and Bottom")]
        TopAndBottomPlate,
        [Localized("x", "None")]
        None
    }
}
