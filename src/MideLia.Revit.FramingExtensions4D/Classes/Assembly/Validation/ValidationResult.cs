/*
 * Outcome of a check. Two invalid values also tell the caller to cancel, or to skip and continue.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.Assembly.Validation
{
    public enum ValidationResult
    {
        Valid = 0,
        Invalid = 1,
        InvalidAndCancelOperation = 2,
        InvalidSkipAndContinueOperation = 3
    }
}
