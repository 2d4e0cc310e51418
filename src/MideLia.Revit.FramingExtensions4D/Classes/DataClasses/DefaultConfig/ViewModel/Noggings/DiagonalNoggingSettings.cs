namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// Whether and where noggings are placed diagonally (parallel to sloped plates).
    /// </summary>
    public class DiagonalNoggingSettings
    {
        public DiagonalNoggingPlacementType PlacementType { get; set; } = DiagonalNoggingPlacementType.None;
    }
}
