/*
 * Contract for computing top cripple placement data from a given length.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple.PlacementDataCalculationStrategies
{
	public interface ICalculateCrippleData
	{
		CripplePlacementData CalculateTopCrippleData(double length);

	}
}
