// Stands in for the host's API (Autodesk.Revit.UI.RibbonItemData, ButtonData, PushButtonData, PulldownButtonData,
// SplitButtonData, ContextualHelp): the descriptions a ribbon item is made from.
using System.Windows.Media;

namespace Autodesk.Revit.UI
{
    public abstract class RibbonItemData
    {
        protected RibbonItemData(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public string ToolTip { get; set; }

        // Kept as object so the type loads where WPF is absent; only reading or writing the image needs WPF.
        internal object _toolTipImage;

        public ImageSource ToolTipImage
        {
            get => (ImageSource)_toolTipImage;
            set => _toolTipImage = value;
        }

        public string LongDescription { get; set; }

        internal ContextualHelp ContextualHelp { get; private set; }

        public void SetContextualHelp(ContextualHelp contextualHelp)
        {
            ContextualHelp = contextualHelp;
        }
    }

    public abstract class ButtonData : RibbonItemData
    {
        protected ButtonData(string name, string text)
            : base(name)
        {
            Text = text;
        }

        public string Text { get; set; }

        // Kept as object so the type loads where WPF is absent; only reading or writing the image needs WPF.
        internal object _image;

        public ImageSource Image
        {
            get => (ImageSource)_image;
            set => _image = value;
        }

        // Kept as object so the type loads where WPF is absent; only reading or writing the image needs WPF.
        internal object _largeImage;

        public ImageSource LargeImage
        {
            get => (ImageSource)_largeImage;
            set => _largeImage = value;
        }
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

        public string AvailabilityClassName { get; set; }
    }

    public class PulldownButtonData : ButtonData
    {
        public PulldownButtonData(string name, string text)
            : base(name, text)
        {
        }
    }

    public class SplitButtonData : ButtonData
    {
        public SplitButtonData(string name, string text)
            : base(name, text)
        {
        }
    }

    public class ContextualHelp
    {
        public ContextualHelp(ContextualHelpType helpType, string helpPath)
        {
            HelpType = helpType;
            HelpPath = helpPath;
        }

        public ContextualHelpType HelpType { get; }

        public string HelpPath { get; set; }

        public string HelpTopicUrl { get; set; }
    }

    public enum ContextualHelpType
    {
        None = 0,
        ContextId = 1,
        Url = 2,
        ChmFile = 3,
        HelpFile = 4,
    }
}
