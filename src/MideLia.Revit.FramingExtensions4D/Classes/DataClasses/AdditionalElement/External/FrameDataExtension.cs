namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.External
{
    /// <summary>
    /// The elements a frame holds beside the ones it generates: copies of its own members and
    /// elements placed freely on it.
    /// </summary>
    public class FrameDataExtension
    {
        public CopiedFrameElementsRepository CopiedFrameElements { get; set; } = new CopiedFrameElementsRepository();

        public CopiedFrameElementsRepository AddedExternalFrameElements { get; set; } = new CopiedFrameElementsRepository();
    }
}
