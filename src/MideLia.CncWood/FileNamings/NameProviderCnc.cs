using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.CncUtils.Model.FileNamimg.Providers;
using MideLia.CncWood.ExporterConfiguration;
using MideLia.CncWood.Service.CncDataFormat;
using MideLia.ElementExtentions.StorageClasses.CNC;
using MideLia.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using MideLia.StructCore;

namespace MideLia.CncWood.FileNamings
{
    /// <summary>
    /// Names the CNC file of a framed host by the export configuration's file naming: the chosen
    /// parts (NamePrefixesProviderCnc) in their order, joined by its separator; empty parts are
    /// left out. Without a file naming (or with no part chosen) the host's sort mark names it.
    /// </summary>
    public class NameProviderCnc : INameProvider<Element>
    {
        private readonly ExportConfiguration _exportConfig;

        public NameProviderCnc(ExportConfiguration exportConfig)
        {
            _exportConfig = exportConfig;
        }

        public string Provide(Element item)
        {
            var naming = _exportConfig?.FileNamingConfig;
            List<string> prefixes = naming?.Prefixes != null && naming.Prefixes.Any()
                ? naming.Prefixes
                : new List<string> { NamePrefixesProviderCnc.SortMark };
            var parts = prefixes.Select(prefix => Part(prefix, item)).Where(part => !string.IsNullOrWhiteSpace(part));
            return string.Join(naming?.Separator ?? "_", parts);
        }

        private string Part(string prefix, Element host)
        {
            switch (prefix)
            {
                case NamePrefixesProviderCnc.ProjectName:
                    return _exportConfig?.ProjectNameValue;
                case NamePrefixesProviderCnc.ObjectNumber:
                    return _exportConfig?.ObjectNumberValue;
                case NamePrefixesProviderCnc.HostType:
                    return CncFormatUtils.GetExportedHostTypeString(HostTypeOf(host));
                case NamePrefixesProviderCnc.Level:
                    return LevelUtils.GetLevelName(host, true);
                case NamePrefixesProviderCnc.SortMark:
                    return host.GetFM_SortMark(true);
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// The kind of host the element is: floors, roofs and ceilings by their class, anything
        /// else as a wall.
        /// </summary>
        public static HostType HostTypeOf(Element host)
        {
            if (host is Floor)
            {
                return HostType.Floor;
            }

            if (host is RoofBase)
            {
                return HostType.Roof;
            }

            if (host is Ceiling)
            {
                return HostType.Ceiling;
            }

            return HostType.Wall;
        }
    }
}
