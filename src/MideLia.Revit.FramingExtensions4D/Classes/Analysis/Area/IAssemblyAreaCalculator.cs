/*
 * Computes an area, as a double, for a given Revit assembly instance.
 */
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Analysis.Area
{
    public interface IAssemblyAreaCalculator
    {
        double Calculate(AssemblyInstance assembly);
    }
}
