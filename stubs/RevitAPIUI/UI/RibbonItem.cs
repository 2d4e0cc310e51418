// Stands in for the host's API (Autodesk.Revit.UI.RibbonItem, RibbonButton, PushButton, RibbonItemType): the items
// placed on a ribbon panel.
namespace Autodesk.Revit.UI
{
    public abstract class RibbonItem
    {
        internal RibbonItem(RibbonItemData data, RibbonItemType itemType)
        {
            Name = data?.Name;
            ToolTip = data?.ToolTip;
            LongDescription = data?.LongDescription;
            ItemType = itemType;
        }

        public string Name { get; }

        public RibbonItemType ItemType { get; }

        public string ItemText { get; set; }

        public string ToolTip { get; set; }

        public string LongDescription { get; set; }
    }

    public class RibbonButton : RibbonItem
    {
        internal RibbonButton(ButtonData data, RibbonItemType itemType)
            : base(data, itemType)
        {
            ItemText = data.Text;
        }
    }

    public class PushButton : RibbonButton
    {
        internal PushButton(PushButtonData data)
            : base(data, RibbonItemType.PushButton)
        {
            AssemblyName = data.AssemblyName;
            ClassName = data.ClassName;
            AvailabilityClassName = data.AvailabilityClassName;
        }

        public string AssemblyName { get; }

        public string ClassName { get; }

        public string AvailabilityClassName { get; set; }
    }

    public enum RibbonItemType
    {
        PushButton = 0,
        PulldownButton = 1,
        SplitButton = 2,
        ToggleButton = 3,
        RadioButtonGroup = 4,
        ComboBoxMember = 5,
        ComboBox = 6,
        TextBox = 7,
    }
}
