/*
 * Outcomes of checks run before framing; Valid comes first and so is the default, and each other
 * member names one failure.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.Framing
{
	public enum PreFrameValidationError
	{
		Valid,
		LayerHasNoConfigurationAssigned,
		ConfigurationNoLongerExists,
		NoLayerTypeInWallType,
		NoWallTypeInConfig,
		ToManyWallSides,
		Invalid,
		PartFramingIsDisabled,
		LayerFramingIsDisabled,
		ConfigurationNameFromParameterIsInvalid,
		LayerHasNoMaterialAssigned
	}
}
