// Stands in for the host's API (Autodesk.Revit.UI.RibbonItem, RibbonButton, PushButton): the items
// placed on a ribbon panel.
namespace Autodesk.Revit.UI
{
    /// <summary>
    /// Revit's RibbonItem also has ToolTip, Enabled and Visible; this stub has none.
    /// </summary>
    public abstract class RibbonItem
    {
        internal RibbonItem(RibbonItemData data)
        {
            Name = data?.Name;
        }

        public string Name { get; }

        public string ItemText { get; set; }
    }

    public class RibbonButton : RibbonItem
    {
        internal RibbonButton(ButtonData data)
            : base(data)
        {
            ItemText = data.Text;
        }
    }

    public class PushButton : RibbonButton
    {
        internal PushButton(PushButtonData data)
            : base(data)
        {
            AssemblyName = data.AssemblyName;
            ClassName = data.ClassName;
        }

        public string AssemblyName { get; }

        public string ClassName { get; }
    }
}
