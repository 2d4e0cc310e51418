/*
 * Resolves the king-stud family symbol for a layer width from opening settings and wraps it with
 * its dimension data, using the supplied default symbol when the lookup fails.
 */
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Symbols;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Symbols
{
	public class KingSymbols
	{
		public FamilySymbolAndDimensionData KingSymbol { get; private set; }

		public KingSymbols(Document doc, DefaultOpeningFrameInfoBase openingSettings, FamilySymbol defaultSymbol,
			double layerWidth)
		{
			FamilySymbol kingSymbol = null;
			// An exception here is swallowed, so a failed lookup ends the same way as a null
			// result and the default symbol is used.
			try
			{
				kingSymbol = openingSettings.GetFramingSymbolKing(doc, layerWidth);
			}
			catch
			{
				// ignored
			}

			if (kingSymbol == null)
				kingSymbol = defaultSymbol;

			KingSymbol = new FamilySymbolAndDimensionData(kingSymbol);
		}
	}
}
