using System.Collections.Generic;
using System.Linq;
using Ac.Mui;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig
{
    /// <summary>
    /// A tag type chosen from the annotation family types of the document, stored by name like a
    /// category.
    /// </summary>
    public class TagTemplateConfigItem : CategoryConfigItem
    {
        /// <summary>
        /// "-- None --" and then every family type of an annotation category in doc, as
        /// "family: type", ordered by name.
        /// </summary>
        public static List<ElementIdAndName> GetAllTagTemplatesInDocument(Document doc)
        {
            var result = new List<ElementIdAndName>
            {
                new ElementIdAndName(ElementId.InvalidElementId, Localization.GetString("globalListItemNone", "-- None --"))
            };
            if (doc == null)
            {
                return result;
            }
            try
            {
                result.AddRange(new FilteredElementCollector(doc)
                    .OfClass(typeof(FamilySymbol))
                    .Cast<FamilySymbol>()
                    .Where(x => x.Category != null && x.Category.CategoryType == CategoryType.Annotation)
                    .Select(x => new ElementIdAndName(x.Id, x.FamilyName + ": " + x.Name))
                    .OrderBy(x => x.Name));
            }
            catch
            {
            }
            return result;
        }
    }
}
