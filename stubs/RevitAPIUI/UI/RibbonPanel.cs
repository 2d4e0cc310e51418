// Stands in for the host's API (Autodesk.Revit.UI.RibbonPanel): a panel of a ribbon tab; it records the items added.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.UI
{
    public class RibbonPanel
    {
        private readonly List<RibbonItem> _items = new List<RibbonItem>();

        internal RibbonPanel(string name)
        {
            Name = name;
            Title = name;
        }

        public string Name { get; set; }

        public string Title { get; set; }

        public RibbonItem AddItem(RibbonItemData itemData)
        {
            var item = Create(itemData);
            _items.Add(item);
            return item;
        }

        public IList<RibbonItem> GetItems() => _items.ToList();

        private RibbonItem Create(RibbonItemData itemData)
        {
            if (_items.Any(i => i.Name == itemData.Name))
            {
                throw new Exceptions.ArgumentException("An item named '" + itemData.Name + "' already exists in the panel.");
            }
            switch (itemData)
            {
                case PushButtonData push: return new PushButton(push);
                // Other item data, such as PulldownButtonData or TextBoxData, is refused here,
                // while Revit's AddItem accepts them.
                default: throw new Exceptions.ArgumentException("Unsupported ribbon item data.");
            }
        }
    }
}
