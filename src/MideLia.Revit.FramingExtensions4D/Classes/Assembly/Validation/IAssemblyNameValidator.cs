/*
 * Checks a proposed assembly name and returns a ValidationResult for the caller.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.Assembly.Validation
{
    public interface IAssemblyNameValidator
    {
        ValidationResult Validate(string name);
    }
}
