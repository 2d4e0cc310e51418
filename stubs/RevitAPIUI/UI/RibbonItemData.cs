// Stands in for the host's API (Autodesk.Revit.UI.RibbonItemData, ButtonData, PushButtonData): the descriptions a
// ribbon item is made from.

namespace Autodesk.Revit.UI
{
    public abstract class RibbonItemData
    {
        protected RibbonItemData(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    /// <summary>
    /// Revit's ButtonData also carries ToolTip, Image and LargeImage; this stub keeps only Text.
    /// </summary>
    public abstract class ButtonData : RibbonItemData
    {
        protected ButtonData(string name, string text)
            : base(name)
        {
            Text = text;
        }

        public string Text { get; set; }
    }

    public class PushButtonData : ButtonData
    {
        public PushButtonData(string name, string text, string assemblyName, string className)
            : base(name, text)
        {
            AssemblyName = assemblyName;
            ClassName = className;
        }

        public string AssemblyName { get; set; }

        public string ClassName { get; set; }
    }
}
