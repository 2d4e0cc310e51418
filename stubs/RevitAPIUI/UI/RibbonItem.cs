// Stands in for the host's API (Autodesk.Revit.UI.RibbonItem, RibbonButton, PushButton, PulldownButton, SplitButton,
// RibbonItemType): the items placed on a ribbon panel.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace Autodesk.Revit.UI
{
    public abstract class RibbonItem
    {
        internal RibbonItem(RibbonItemData data, RibbonItemType itemType)
        {
            Name = data?.Name;
            ToolTip = data?.ToolTip;
            _toolTipImage = data?._toolTipImage;
            LongDescription = data?.LongDescription;
            ItemType = itemType;
            ContextualHelp = data?.ContextualHelp;
        }

        public string Name { get; }

        public RibbonItemType ItemType { get; }

        public string ItemText { get; set; }

        public string ToolTip { get; set; }

        // Kept as object so the type loads where WPF is absent; only reading or writing the image needs WPF.
        internal object _toolTipImage;

        public ImageSource ToolTipImage
        {
            get => (ImageSource)_toolTipImage;
            set => _toolTipImage = value;
        }

        public string LongDescription { get; set; }

        public bool Enabled { get; set; } = true;

        public bool Visible { get; set; } = true;

        internal ContextualHelp ContextualHelp { get; private set; }

        public void SetContextualHelp(ContextualHelp contextualHelp)
        {
            ContextualHelp = contextualHelp;
        }

        public ContextualHelp GetContextualHelp() => ContextualHelp;
    }

    public class RibbonButton : RibbonItem
    {
        internal RibbonButton(ButtonData data, RibbonItemType itemType)
            : base(data, itemType)
        {
            ItemText = data.Text;
            _image = data._image;
            _largeImage = data._largeImage;
        }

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

    public class PulldownButton : RibbonButton
    {
        private readonly List<RibbonItem> _items = new List<RibbonItem>();

        internal PulldownButton(ButtonData data, RibbonItemType itemType)
            : base(data, itemType)
        {
        }

        internal PulldownButton(PulldownButtonData data)
            : this(data, RibbonItemType.PulldownButton)
        {
        }

        public PushButton AddPushButton(PushButtonData buttonData)
        {
            if (_items.Any(i => i.Name == buttonData.Name))
            {
                throw new Exceptions.ArgumentException("An item named '" + buttonData.Name + "' already exists.");
            }
            var button = new PushButton(buttonData);
            _items.Add(button);
            return button;
        }

        public void AddSeparator()
        {
            _items.Add(new RibbonSeparator());
        }

        public IList<PushButton> GetItems() => _items.OfType<PushButton>().ToList();
    }

    public class SplitButton : PulldownButton
    {
        internal SplitButton(SplitButtonData data)
            : base(data, RibbonItemType.SplitButton)
        {
        }

        public bool IsSynchronizedWithCurrentItem { get; set; } = true;

        public PushButton CurrentButton { get; set; }
    }

    internal class RibbonSeparator : RibbonItem
    {
        internal RibbonSeparator()
            : base(null, RibbonItemType.PushButton)
        {
        }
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
