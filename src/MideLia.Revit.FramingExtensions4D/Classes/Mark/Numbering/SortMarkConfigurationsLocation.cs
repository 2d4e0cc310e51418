/*
 * Two folders where sort mark configurations can be located.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.Mark.Numbering
{
    public enum SortMarkConfigurationsLocation
    {
        SortMarkToolFolder,
        UserSortMarkFolder
	
    }
}
