using Autodesk.Revit.DB;
using MideLia.CncWood.ExporterConfiguration;
using MideLia.CncWood.Service.Frame.LayeredFrame;
using MideLia.ElementExtentions.StorageClasses.CNC;
using MideLia.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;

namespace MideLia.CncWood.Utils
{
    /// <summary>
    /// Helpers of the CDT export.
    /// </summary>
    public static class HelperUtils
    {
        /// <summary>
        /// The name a member is exported under, by the element identification chosen in the
        /// advanced settings: its CNC part number, the name of its material, the sort mark, its
        /// Mark, or (None) the name it has. When the chosen value is empty the member keeps the
        /// name it has. Materials are looked up in the document of the export configuration, or
        /// in the member's own document when the configuration has none.
        /// </summary>
        public static string ComposeName(ExportConfiguration exportConfig, ElementIdNameType elementIdNameSettings, MemberM member)
        {
            var element = member?.MemberGeometryParser?.ParsedBeam?.E;
            var current = member?.Name ?? string.Empty;
            if (element == null)
            {
                return current;
            }

            string name;
            switch (elementIdNameSettings)
            {
                case ElementIdNameType.CNCMark:
                    name = element.GetCNCPartNumberOrId();
                    break;
                case ElementIdNameType.MaterialName:
                    name = MaterialName(exportConfig?.DocH?.Doc ?? element.Document, element);
                    break;
                case ElementIdNameType.FMSortMark:
                    name = element.GetFM_SortMark(false);
                    break;
                case ElementIdNameType.Mark:
                    name = element.get_Parameter(BuiltInParameter.ALL_MODEL_MARK)?.AsString();
                    break;
                default:
                    name = current;
                    break;
            }

            return string.IsNullOrWhiteSpace(name) ? current : name;
        }

        private static string MaterialName(Document doc, Element element)
        {
            var materialId = (element as FamilyInstance)?.StructuralMaterialId;
            if (doc == null || materialId == null || materialId == ElementId.InvalidElementId)
            {
                return null;
            }

            return doc.GetElement(materialId)?.Name;
        }
    }
}
