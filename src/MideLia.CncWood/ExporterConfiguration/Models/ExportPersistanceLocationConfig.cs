using System.Collections.Generic;
using MideLia.CncUtils.ExportDestination.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Library;

namespace MideLia.CncWood.ExporterConfiguration.Models
{
    /// <summary>
    /// Where the CNC files are written: next to the project file (Revit) or into a chosen folder,
    /// which is then the first item.
    /// </summary>
    public class ExportPersistanceLocationConfig
    {
        public CncExportDirectoryLocation ExportDirectoryType { get; set; } = CncExportDirectoryLocation.Revit;

        public List<SelectItemModel<string>> Items { get; set; } = new List<SelectItemModel<string>>();
    }
}
