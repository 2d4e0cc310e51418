namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// What happens when a placed nogging runs through other frame elements.
    /// </summary>
    public enum DeleteOtherElementsThenNoggingIntersectsThemResolveType
    {
        KeepOtherElements,
        DeleteOtherIntersectedElement
    }
}
