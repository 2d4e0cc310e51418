/*
 * Contract that validates a compound structure before framing and returns the layer validation
 * result.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.Validation.FrameHost
{
	public interface IPreFrameCompoundStructureValidator
	{
		CompoundStructureLayerValidationResult Validate();
	}
}
