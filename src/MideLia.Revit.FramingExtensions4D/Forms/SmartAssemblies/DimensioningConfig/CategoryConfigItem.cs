using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig
{
    /// <summary>
    /// A category chosen from a list offered by the document. The choice is stored by name, so it
    /// survives between documents; SetAllTemplates offers a new list and picks the stored name
    /// from it (or the first entry when the name is not in the list).
    /// </summary>
    public class CategoryConfigItem
    {
        private ElementIdAndName _selected;

        public string SelectedName { get; set; } = string.Empty;

        [XmlIgnore]
        public List<ElementIdAndName> AllTemplates { get; private set; } = new List<ElementIdAndName>();

        [XmlIgnore]
        public ElementIdAndName Selected
        {
            get { return _selected; }
            set
            {
                _selected = value;
                SelectedName = value?.Name ?? string.Empty;
            }
        }

        [XmlIgnore]
        public Document Doc { get; private set; }

        public void SetAllTemplates(List<ElementIdAndName> templates, Document doc)
        {
            Doc = doc;
            AllTemplates = templates ?? new List<ElementIdAndName>();
            _selected = AllTemplates.FirstOrDefault(x => x.Name == SelectedName) ?? AllTemplates.FirstOrDefault();
            if (_selected != null)
            {
                SelectedName = _selected.Name;
            }
        }
    }
}
