/*
 * Resolves the header, king and sill family symbols for an opening from its settings at the core
 * layer width, each falling back to a default symbol when its lookup throws or returns null.
 * Header and sill are looked up directly, king through KingSymbols, and the static helper builds
 * the top trimmer symbols as a LayeredSymbols list on demand.
 */
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Symbols;


namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Symbols
{
	public class OpeningSymbols
	{
		private double _coreLayerWidth;
		public FamilySymbolAndDimensionData HeaderSymbol { get; private set; }
		public KingSymbols King { get; private set; }
		public FamilySymbolAndDimensionData Sill { get; private set; }

		public OpeningSymbols(Document doc, DefaultOpeningFrameInfoBase openingSettings, FamilySymbol defaultSymbol,
			double layerWidth)
		{
			_coreLayerWidth = layerWidth;
			// Init is public and can be called again; it replaces the properties it reaches rather
			// than merging with earlier values.
			Init(openingSettings, defaultSymbol, doc, layerWidth);
		}

		public void Init(DefaultOpeningFrameInfoBase openingSettings, FamilySymbol defaultSymbol, Document doc,
			double coreLayerWidth)
		{
			// The outer catch covers failures outside the individual lookups, such as building the
			// wrappers; any property not yet assigned then keeps its earlier value, which is null
			// on the first call.
			try
			{
				FamilySymbol headerSymbol = null;
				FamilySymbol sillSymbol = null;

				#region Header

				try
				{
					headerSymbol = openingSettings.GetFramingSymbolHeader(doc, coreLayerWidth, 1);
				}
				catch
				{
					// ignored
				}

				if (headerSymbol == null)
					headerSymbol = defaultSymbol;

				HeaderSymbol = new FamilySymbolAndDimensionData(headerSymbol);

				#endregion

				#region King

				King = new KingSymbols(doc, openingSettings, defaultSymbol, coreLayerWidth);

				#endregion

				#region Sill

				try
				{
					sillSymbol = openingSettings.GetFramingSymbolSill(doc, coreLayerWidth, 1);
				}
				catch
				{
					// ignored
				}

				if (sillSymbol == null)
					sillSymbol = defaultSymbol;

				Sill = new FamilySymbolAndDimensionData(sillSymbol);

				#endregion
			}
			catch
			{
				// ignored
			}
		}

		/// <summary>
		/// Only TopTrimmerLayeredTypes is read from the settings, so the result holds one symbol
		/// per top trimmer type, read back one-based through GetSymbol.
		/// </summary>
		public static LayeredSymbols GetTopBottomTrimmer(Document doc, DefaultOpeningFrameInfoBase openingSettings,
			FamilySymbol defaultSymbol, double coreLayerWidth)
		{
			LayeredSymbols symbols = new LayeredSymbols();

			symbols.Init(openingSettings.TopTrimmerLayeredTypes.Types, doc, coreLayerWidth, defaultSymbol);

			return symbols;
		}
	}
}
