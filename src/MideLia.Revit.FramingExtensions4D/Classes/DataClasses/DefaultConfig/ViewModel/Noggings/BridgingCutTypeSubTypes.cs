/*
 * Sub-kinds for bridging cuts, from Default at value 0 to PlateWithStuds at value 6, with no
 * attributes.
 */
using MideLia.Revit.WPFStyles.Attributes;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public enum BridgingCutTypeSubTypes
    {
        Default,
        BracingVertical,
        BracingNogging,
        VerticalFreeNogging,
        VerticalNogging,
        VerticalSupportStud,
        PlateWithStuds,
    }
}
