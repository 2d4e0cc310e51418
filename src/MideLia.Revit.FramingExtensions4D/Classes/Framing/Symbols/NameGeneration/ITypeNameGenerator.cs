using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Symbols.NameGeneration
{
	/// <summary>
	/// The generated name depends on the current symbol and the current layer width; the out value
	/// gives a width tied to that name.
	/// </summary>
	public interface ITypeNameGenerator
    {
        /// <summary>
        /// Generate name for symbol, depending on the old(current) symbol and layer profile.
        /// </summary>
        /// <param name="source">Current type</param>
        /// <param name="currentLayerWidth">Current profile width (the old one)</param>
        /// <returns>Expected name of the type.</returns>
        string Generate(FamilySymbol source, double currentLayerWidth, out double d);

    }
}
