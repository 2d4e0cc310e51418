using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using MideLia.Repository.Configuration.Interfaces;
using MideLia.Utilities.AppDomainUtils;
using MideLia.Utilities.SerializationUtils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Mark.Numbering
{
    /// <summary>
    /// How framed elements are sorted and numbered after framing: which sort mark configuration
    /// applies to the frame members of hosts and which to parts, where the sort mark
    /// configurations are read from (the tool folder or a user folder), and which sort and
    /// numbering steps run (SortAndNumberingType). Kept as an XML file of the numbering setup
    /// repository.
    /// </summary>
    [XmlRoot("NumberingSetupConfiguration")]
    public class NumberingSetupConfiguration : IXmlConfiguration
    {
        [XmlAttribute]
        public string GUID { get; set; } = Guid.NewGuid().ToString().ToUpperInvariant();

        [XmlAttribute]
        public string ConfigurationName { get; set; } = "";

        [XmlAttribute]
        public bool IsPedefinedConfig { get; set; }

        public SortMarkConfigurationsLocation SortMarkConfigurationsLocation { get; set; } = SortMarkConfigurationsLocation.SortMarkToolFolder;

        /// <summary>
        /// The folder of the sort mark configurations when they are read from a user folder.
        /// </summary>
        public string UserSortMarkConfigurationsPath { get; set; } = "";

        /// <summary>
        /// Name of the sort mark configuration for the frame members of framed hosts; empty for
        /// none.
        /// </summary>
        public string FrameHostSortMarkConfigurationName { get; set; } = "";

        /// <summary>
        /// Name of the sort mark configuration for parts (sheathing and paneling); empty for none.
        /// </summary>
        public string PartsSortMarkConfigurationName { get; set; } = "";

        /// <summary>
        /// The sort and numbering steps that run, in this order. XmlSerializer adds the values it
        /// reads to this list, so it starts empty.
        /// </summary>
        public List<SortAndNumberingType> SortAndNumberingSteps { get; set; } = new List<SortAndNumberingType>();

        /// <summary>
        /// The sort mark configurations folder in the tool's application data.
        /// </summary>
        public const string SortMarkConfigurationsFolderName = "Sort Mark Configurations";

        /// <summary>
        /// The folder the sort mark configurations are read from, as the location says.
        /// </summary>
        public string GetSortMarkConfigurationsPath()
        {
            return SortMarkConfigurationsLocation == SortMarkConfigurationsLocation.UserSortMarkFolder
                ? UserSortMarkConfigurationsPath
                : ApplicationData.GetFolderInApplicationDataAndToolFolder(SortMarkConfigurationsFolderName);
        }

        /// <summary>
        /// The steps that run for the members of a frame (forParts false) or of a frame on a part:
        /// those of the sort mark configuration named for them ("&lt;name&gt;.xml" of the sort mark
        /// configurations folder, a configuration of this kind), else this configuration's own.
        /// </summary>
        public List<SortAndNumberingType> GetSortAndNumberingSteps(bool forParts)
        {
            var name = forParts ? PartsSortMarkConfigurationName : FrameHostSortMarkConfigurationName;
            var path = string.IsNullOrEmpty(name) ? null : Path.Combine(GetSortMarkConfigurationsPath() ?? string.Empty, name + ".xml");
            var named = path != null && File.Exists(path)
                ? Serializer.DeserializeXml(typeof(NumberingSetupConfiguration), path, true, true) as NumberingSetupConfiguration
                : null;
            return named?.SortAndNumberingSteps ?? SortAndNumberingSteps;
        }

        /// <summary>
        /// A predefined setup that numbers structural framing from start to end and writes the
        /// position for CNC marks.
        /// </summary>
        public static NumberingSetupConfiguration CreateDefault()
        {
            var result = new NumberingSetupConfiguration
            {
                ConfigurationName = "Default Configuration",
                GUID = "3F0A9C52-7E41-4B8D-A6C3-2D19E5B7F048",
                IsPedefinedConfig = true
            };
            result.SortAndNumberingSteps.Add(SortAndNumberingType.SortStructuralFramingFromStartToEnd);
            result.SortAndNumberingSteps.Add(SortAndNumberingType.WritePossitionForCncMark);
            return result;
        }
    }
}
