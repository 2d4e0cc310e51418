/*
 * Contract for a displayable rule parameter item with tag, group, display name, visibility and
 * stud type, raising change notifications through INotifyPropertyChanged.
 */
using System.ComponentModel;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public interface IRuleParameterExtendedProvider:INotifyPropertyChanged
    {
        string TAG { get; set; }
        string GroupName { get; set; }
        string DisplayName { get; set; }
        bool IsVisible { get; set; }
        StudType StudsType { get; set; }
    }
}
