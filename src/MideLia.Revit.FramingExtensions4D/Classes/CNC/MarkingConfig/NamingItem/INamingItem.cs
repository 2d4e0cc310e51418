/*
 * A selectable naming piece with a prefix, a suffix and display names. It reads its value from a
 * Revit element and raises property-change notifications for data binding.
 */
using System.ComponentModel;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem
{
    public interface INamingItem : INotifyPropertyChanged
    {
        string GUID { get; set; }

        string Prefix { get; set; }

        string Suffix { get; set; }

        string DisplayName { get; set; }

        string ActualDisplayName { get; }

        bool IsSelected { get; set; }

        bool IsSelectedSelected { get; set; }

        string GetValue(Element element);

        bool IsValueEmpty(Element element);
    }
}
