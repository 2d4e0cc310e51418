using Ac.Mui;
using MideLia.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;

namespace MideLia.CncWood.Service.CncDataFormat
{
    /// <summary>
    /// Small helpers shared by the CNC file formats.
    /// </summary>
    public static class CncFormatUtils
    {
        /// <summary>
        /// The name of the exported host type as it goes into folder and file names: the text of
        /// the key "hostType&lt;type&gt;" in the current language, or the type's own name when the
        /// key has no text.
        /// </summary>
        public static string GetExportedHostTypeString(HostType exportedHostType)
        {
            return Localization.GetString("hostType" + exportedHostType, exportedHostType.ToString());
        }
    }
}
