/*
 * Why a configuration form is shown: for a type, an instance, or a type before placing an
 * instance.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    public enum FormShowReason
    {
        ModifyTypeConfiguration,
        ModifyInstanceConfiguration,
        ModifyTypeBeforePlacingInstanceConfiguration,
    }
}
