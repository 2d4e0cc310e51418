using MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority
{
    /// <summary>
    /// One kind of dimensioned thing in the priority list; IsSelected marks the row chosen in the
    /// window, whose picture the tab shows.
    /// </summary>
    public class DimensionPriorityItem : NotifyingSettingsBase
    {
        private DimensionableItemType _item;
        private bool _isSelected;

        public DimensionPriorityItem()
        {
        }

        public DimensionPriorityItem(DimensionableItemType item)
        {
            _item = item;
        }

        public DimensionableItemType Item
        {
            get { return _item; }
            set { Set(ref _item, value); }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { Set(ref _isSelected, value); }
        }
    }
}
