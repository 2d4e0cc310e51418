/*
 * Which elements a bridging cut affects; each member has both a Description text and a
 * LocalizationKeyAttribute key and caption.
 */
using System.ComponentModel;
using MideLia.Revit.WPFStyles.Attributes;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public enum BridgingCutType
    {
        [Description("Don't Cut")]
        [LocalizationKeyAttribute("globalCaptionNone", "None")]
        None,

        /// <summary>
        /// None is 0, this member 1 and OtherElementsCutsBridgingElement 2.
        /// </summary>
        [Description("Cut Studs")]
        [LocalizationKeyAttribute("globalCaptionCutStuds", "Cut Studs")]
        BridgingElementCutsOtherElements,

        [Description("Cut Bridging/Nogging")]
        [LocalizationKeyAttribute("globalCaptionCutNogging", "Cut Bridging/Nogging")]
        OtherElementsCutsBridgingElement
    }
}
