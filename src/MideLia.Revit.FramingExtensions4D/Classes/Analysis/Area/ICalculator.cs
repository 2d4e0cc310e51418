/*
 * Parameterless calculation returning a double. Implementers take their inputs in the constructor.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.Analysis.Area
{
    public interface ICalculator
    {
        double Calculate();
    }
}
