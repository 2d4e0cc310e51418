/*
 * Contract for a parameterless validation that returns a ValidationResult.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.Validation.FrameHost
{
	public interface IPreFrameValidator
	{
		ValidationResult Validate();
	}
}
