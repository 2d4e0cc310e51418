/*
 * Turns a bridging cut type into a localized UI caption, chosen by the element subtype and, for
 * some captions, by whether the current frame host is a floor frame. A single extension method
 * first tries captions specific to the subtype, then lets unmatched values fall through to general
 * captions. If nothing matches, or a lookup throws, it returns the enum description instead.
 */
using Ac.Mui;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

namespace MideLia.Revit.FramingExtensions4D.Classes.Mark;

public static class BridgingCutTypeutils
{
    /// <summary>
    /// Captions depend on the element kind: vertical free noggings and support studs show a plain
    /// "Cut" for other elements cutting them; unmatched cases fall back to the general captions
    /// below.
    /// </summary>
    public static string GetCutTypeCaption(this BridgingCutType cutType, BridgingCutTypeSubTypes type)
    {
        // Any exception from a localization lookup is caught, so the caller still gets a text
        // rather than an error.
        try
        {
            if (type == BridgingCutTypeSubTypes.VerticalFreeNogging || type == BridgingCutTypeSubTypes.VerticalSupportStud)
            {
                if (cutType == BridgingCutType.OtherElementsCutsBridgingElement)
                {
                    return Localization.GetString("globalCaptionCut");
                }
            }
            // Subtypes without a case here, such as vertical free nogging and support stud, reach
            // the general checks below with the cut type unchanged.
            switch (type)
            {
                case BridgingCutTypeSubTypes.BracingVertical:
                    switch (cutType)
                    {
                        case BridgingCutType.None:
                            return Localization.GetString("globalCaptionDontCut");
                        case BridgingCutType.OtherElementsCutsBridgingElement:
                            return Localization.GetString("globalCaptionCutBracing");
                        case BridgingCutType.BridgingElementCutsOtherElements:
                            return FramingLocalizationUtils.GetString("globalCaptionCutStuds");
                    }
                    // A cut type outside these three leaves the inner switch and is handled by the
                    // general checks below.
                    break;
                case BridgingCutTypeSubTypes.BracingNogging:
                    switch (cutType)
                    {
                        case BridgingCutType.None:
                            return Localization.GetString("globalCaptionDontCut");
                        case BridgingCutType.OtherElementsCutsBridgingElement:
                            return Localization.GetString("globalCaptionCutBracing");
                        case BridgingCutType.BridgingElementCutsOtherElements:
                            // The host type is read from global state at call time, so the same
                            // input can give a different key in a floor frame than elsewhere.
                            return GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.FloorFrame
                                       ? Localization.GetString("globalCaptionBracingCutBridgingNoggingBlocking")
                                       : Localization.GetString("globalCaptionBracingCutBridgingNogging");
                    }
                    break;
                case BridgingCutTypeSubTypes.PlateWithStuds:
                    switch (cutType)
                    {
                        case BridgingCutType.None:
                            return Localization.GetString("globalCaptionDontCut", "Don't Cut");
                        // The plate plays the bridging element here, so a bridging element cutting
                        // others reads as the plate cutting the stud.
                        case BridgingCutType.BridgingElementCutsOtherElements:
                            return  Localization.GetString("globalCaptionPlateCutsStud");
                        case BridgingCutType.OtherElementsCutsBridgingElement:
                            return  Localization.GetString("globalCaptionStudCutsPlate");
                    }
                    break;
                // For vertical noggings other elements cutting returns right away, so only
                // bridging elements cutting others is swapped and then takes the "cut nogging"
                // caption below.
                case BridgingCutTypeSubTypes.VerticalNogging:
                    if (cutType == BridgingCutType.OtherElementsCutsBridgingElement)
                    {
                        return Localization.GetString("globalCaptionCut");
                    }
                    if (cutType == BridgingCutType.OtherElementsCutsBridgingElement)
                    {
                        cutType = BridgingCutType.BridgingElementCutsOtherElements;
                    }
                    else if (cutType == BridgingCutType.BridgingElementCutsOtherElements)
                    {
                        cutType = BridgingCutType.OtherElementsCutsBridgingElement;
                    }
                    break;
            }

            // Example: a vertical nogging with BridgingElementCutsOtherElements arrives here
            // swapped and gets the cut-nogging caption, or the blocking caption in a floor frame.
            if (cutType == BridgingCutType.OtherElementsCutsBridgingElement)
            {
                return GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.FloorFrame
                           ? Localization.GetString("globalCaptionBracingCutBridgingNoggingBlocking")
                           : Localization.GetString("globalCaptionCutNogging");
            }

            // As in the bracing-vertical case, this caption comes from FramingLocalizationUtils
            // rather than Localization.
            if (cutType == BridgingCutType.BridgingElementCutsOtherElements)
            {
                return  FramingLocalizationUtils.GetString("globalCaptionCutStuds");
            }

            if (cutType == BridgingCutType.None)
            {
                return Localization.GetString("globalCaptionDontCut");
            }
        }
        catch
        {

        }
        // Reached on any error or an unmatched value; the enum description is used instead.
        return EnumHellper.GetDescription(cutType);
    }
}
