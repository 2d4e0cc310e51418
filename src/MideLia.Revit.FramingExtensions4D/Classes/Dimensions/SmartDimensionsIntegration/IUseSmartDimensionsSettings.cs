/*
 * Settings contract for choosing a smart dimensions configuration and whether that configuration
 * is used.
 */
using MideLia.Repository.Configuration;

namespace MideLia.Revit.FramingExtensions4D.Classes.Dimensions.SmartDimensionsIntegration
{
	public interface IUseSmartDimensionsSettings
	{
		ConfigurationNameAndGuid SmartDimensionsConfiguration { get; set; }
		bool UseSmartDimensionCofiguration { get; set; }

	}
}
