/*
 * Builds an ordered list of family symbols for one layer width, one entry per serialized type,
 * substituting a default symbol wherever a type's own lookup returns null.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Symbols;


namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Symbols
{
	public class LayeredSymbols
	{
		private List<FamilySymbolAndDimensionData> _symbols = new List<FamilySymbolAndDimensionData>();

		public LayeredSymbols()
		{
		}

		public List<FamilySymbolAndDimensionData> Symbols
		{
			get => _symbols;
			set => _symbols = value;
		}

		public void Init<T>(List<T> serializedTypes, Document doc, double layerWidth, FamilySymbol defaultSymbol)
			where T : SerializedTypeByDepth
		{
			try
			{
				// An exception stops the loop and is swallowed, so the list then holds only the
				// entries added before the failing type.
				for (int i = 0; i < serializedTypes.Count; i++)
				{
					FamilySymbol symbol = serializedTypes[i].GetSymbol(doc, layerWidth);

					if (symbol == null)
						symbol = defaultSymbol;

					_symbols.Add(new FamilySymbolAndDimensionData(symbol));
				}
			}
			catch
			{
				// ignored
			}
		}

		/// <summary>
		/// Index is one-based: GetSymbol(1) returns the first entry, and 0 or a value above the
		/// count throws.
		/// </summary>
		public FamilySymbolAndDimensionData GetSymbol(int index)
		{
			return _symbols[index - 1];
		}
	}
}
