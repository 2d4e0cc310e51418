using System;
using System.CodeDom.Compiler;

namespace MideLia.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    [Serializable]
    [GeneratedCode("xsd", "2.0.50727.3038")]
    public enum FontSizeEnumerationType
    {
        [MideLia.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalCaptionDefault", "Default")]
        FSDefault = 0,
        [MideLia.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalCaptionVerySmall", "Very Small")]
        VerySmall = 1,
        [MideLia.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalCaptionSmall", "Small")]
        Small = 2,
        [MideLia.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalCaptionMedium", "Medium")]
        Medium = 3,
        [MideLia.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalCaptionLarge", "Large")]
        Large = 4,
        [MideLia.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalCaptionLarger", "Larger")]
        FS24 = 5,
        [MideLia.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalCaptionVeryLarge", "Very Large")]
        FS32 = 6
    }
}
