using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Symbols
{
    /// <summary>
    /// The member types a frame is built with, read from its configuration at the framed layer's
    /// depth: the studs' (their block's, else the type of the studs' own type row) and the first
    /// row of the top plates, top cover, bottom plates and bottom pad. A plate block without a
    /// type takes the stud type (and studs without one the top plate type), so the frame still
    /// has sizes to work with.
    /// </summary>
    public class FrameSymbols
    {
        public FrameSymbols(WallFramingManager frameManager)
        {
            Document doc = frameManager.FrameHost.Document;
            DefaultFrameInfo settings = frameManager.Frame.GetDefaultFrameInfo();
            double layerWidth = frameManager.Frame.GetCurrentLayerWidth();

            string studType = settings?.DefaultVerticalStudsInfo?.TypeUID;
            FamilySymbol stud = GetFirstSymbol(settings?.DefaultVerticalStudsInfo?.Block, doc, layerWidth)
                                ?? (string.IsNullOrWhiteSpace(studType) ? null : doc.GetElement(studType) as FamilySymbol);
            FamilySymbol topPlate = GetFirstSymbol(settings?.TopPlateSettings?.Block, doc, layerWidth);
            stud = stud ?? topPlate;

            VerticalStudSymbol = new FamilySymbolAndDimensionData(stud);
            TopPlateSymbol = new FamilySymbolAndDimensionData(topPlate ?? stud);
            TopCoverSymbol = new FamilySymbolAndDimensionData(GetFirstSymbol(settings?.TopCoverSettings?.Block, doc, layerWidth) ?? topPlate ?? stud);
            FamilySymbol bottomPlate = GetFirstSymbol(settings?.BottomPlateSettings?.Block, doc, layerWidth) ?? stud;
            BottomPlateSymbol = new FamilySymbolAndDimensionData(bottomPlate);
            BottomPlatePadSymbol = new FamilySymbolAndDimensionData(GetFirstSymbol(settings?.BottomPadSettings?.Block, doc, layerWidth) ?? bottomPlate);
        }

        public FamilySymbolAndDimensionData VerticalStudSymbol { get; }

        public FamilySymbolAndDimensionData TopPlateSymbol { get; }

        public FamilySymbolAndDimensionData TopCoverSymbol { get; }

        public FamilySymbolAndDimensionData BottomPlateSymbol { get; }

        public FamilySymbolAndDimensionData BottomPlatePadSymbol { get; }

        private static FamilySymbol GetFirstSymbol(CustomConnectionBase block, Document doc, double layerWidth)
        {
            return block?.Definition?.GetFirstSymbol(doc, layerWidth);
        }
    }
}
