using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Symbols
{
    /// <summary>
    /// A framing type with its section sizes read once: B (width) and H (depth).
    /// </summary>
    public class FamilySymbolAndDimensionData
    {
        public FamilySymbolAndDimensionData(FamilySymbol symbol)
        {
            Symbol = symbol;
            B = FramingBeamUtils.GetB(symbol);
            H = FramingBeamUtils.GetH(symbol);
        }

        public FamilySymbol Symbol { get; }

        public double B { get; }

        public double H { get; }
    }
}
