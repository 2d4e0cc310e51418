namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// How other frame elements a nogging runs through are treated.
    /// </summary>
    public class DeleteOtherIntersectedElementsOptions
    {
        public DeleteOtherElementsThenNoggingIntersectsThemResolveType DeleteOtherElementsThenNoggingIntersectsThemResolveType { get; set; } =
            DeleteOtherElementsThenNoggingIntersectsThemResolveType.KeepOtherElements;
    }
}
