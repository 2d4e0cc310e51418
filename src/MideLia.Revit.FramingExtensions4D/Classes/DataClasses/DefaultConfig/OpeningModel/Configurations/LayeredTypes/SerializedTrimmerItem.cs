using MideLia.Revit.FramingExtensions4D.Frame.FrameElements.Opening;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes
{
    /// <summary>
    /// One trimmer layer beside an opening: its type, where it runs (e.g. bottom plate to header),
    /// how many studs and rows it has.
    /// </summary>
    public class SerializedTrimmerItem : SerializedTypeByDepth
    {
        public SerializedTrimmerItem()
        {
        }

        public SerializedTrimmerItem(string typeFamilyName, string typeName, string typeUID, double width, double depth,
            bool rotate180, TrimmerType trimmerPosition, int studCount, int rowCount, bool isDepthDefinedByExternalSources)
            : base(typeFamilyName, typeName, typeUID, width, depth, rotate180, isDepthDefinedByExternalSources)
        {
            TrimmerPosition = trimmerPosition;
            StudCount = studCount;
            RowCount = rowCount;
        }

        public TrimmerType TrimmerPosition { get; set; } = TrimmerType.BottomFrameToHeader;

        public int StudCount { get; set; }

        public int RowCount { get; set; }

        /// <summary>
        /// The layer places at least one trimmer stud.
        /// </summary>
        public bool HasTrimmers()
        {
            return StudCount > 0;
        }
    }
}
