namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes
{
    /// <summary>
    /// A member type placed a number of times (e.g. the top trimmers of a row).
    /// </summary>
    public class SerializedTypeByDepthAndCount : SerializedTypeByDepth
    {
        public SerializedTypeByDepthAndCount()
        {
        }

        public SerializedTypeByDepthAndCount(string typeFamilyName, string typeName, string typeUID, double width, double depth,
            bool rotate180, bool isDepthDefinedByExternalSources, int count)
            : base(typeFamilyName, typeName, typeUID, width, depth, rotate180, isDepthDefinedByExternalSources)
        {
            Count = count;
        }

        public int Count { get; set; } = 1;
    }
}
