/*
 * Persists and validates a joined opening configuration. GetPath nests the "Joined Openings"
 * folder inside the opening configuration folder of a framing configuration. Persist writes the
 * object as XML into that folder under the configuration name and can read the file back.
 * IsAllOpeningTypesValid checks the member types of the custom trimmer connections and the bottom
 * trimmer layers against a beam cache for one material, then keeps the outcome in IsValid.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB.Structure;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Repository.Configuration;
using MideLia.Repository.Configuration.Interfaces;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Utilities.AppDomainUtils;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel
{
    /// <summary>
    /// A named configuration of how two neighbouring openings are framed together (window to
    /// window, door to window): the trimmers between them, the bottom trimmers and the cripples.
    /// Kept as one XML file a configuration in the folder of its framing configuration.
    /// </summary>
    public class JoinedOpeningConfig : IXmlConfigurationBaseWithConfigurationData<JoinedOpeningConfig>, IXmlConfiguration
    {
        /// <summary>
        /// Files saved under this subfolder name are the only ones GetPath points at, so renaming
        /// it leaves earlier files outside the returned folder.
        /// </summary>
        private const string JoinedOpeningsFolder = "Joined Openings";

        /// <summary>
        /// Each new instance gets a fresh GUID; reading an XML file that holds one overwrites it
        /// through the setter.
        /// </summary>
        public string GUID { get; set; } = Guid.NewGuid().ToString();

        public string ConfigurationName { get; set; } = "";

        public bool IsPedefinedConfig { get; set; }

        /// <summary>
        /// Not written to XML, so a loaded configuration reads as valid until
        /// IsAllOpeningTypesValid sets it.
        /// </summary>
        [XmlIgnore]
        public bool IsValid { get; set; } = true;

        public StructuralMaterialType MeterialType { get; set; } = StructuralMaterialType.Wood;

        public OpeningOpeningJoinType JoinType { get; set; }

        public JoinedTrimmerSettings Trimmer { get; set; } = new JoinedTrimmerSettings();

        public JoinedBottomTrimmer BottomTrimmer { get; set; } = new JoinedBottomTrimmer();

        public JoinedCrippleSettings CrippleSettings { get; set; } = new JoinedCrippleSettings();

        /// <summary>
        /// The joined openings are delivered as one preassembled element.
        /// </summary>
        public bool IsPreassembled { get; set; }

        /// <summary>
        /// The framing members of the openings are delivered preassembled.
        /// </summary>
        public bool IsOpeningElementsPreassembled { get; set; }

        /// <summary>
        /// Folder of the joined opening configurations of a framing configuration.
        /// </summary>
        public static string GetPath(FrameConfigurationData confData, bool createDirectoryIfNotExists = true)
        {
            // This call gets the same flag, so with false neither folder is created and the
            // returned path may not exist.
            string openingsFolder = FrameInfoOpeningConfig.GetPath(confData, createDirectoryIfNotExists);
            string path = Path.Combine(openingsFolder, JoinedOpeningsFolder);
            if (createDirectoryIfNotExists && !Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }

        public JoinedOpeningConfig Persist(FrameConfigurationData confData, string name = "", bool getPerisitedItemBack = false)
        {
            try
            {
                string folder = GetPath(confData);
                // An explicit name takes precedence over ConfigurationName; for example, name ""
                // with ConfigurationName "Door-Window" gives "Door-Window.xml".
                string fileName = (string.IsNullOrWhiteSpace(name) ? ConfigurationName : name) + ".xml";
                string path = Path.Combine(folder, fileName);
                ApplicationData.SerializeXmlWithPath(this, path);
                if (getPerisitedItemBack)
                {
                    // Reading back from the same path returns a separate instance built from the
                    // file.
                    return ApplicationData.DeserializeXmlFromPath(typeof(JoinedOpeningConfig), path, false) as JoinedOpeningConfig;
                }
            }
            catch
            {
            }
            // Null comes back both when no copy was asked for and when writing or reading threw,
            // so callers cannot tell these apart.
            return null;
        }

        /// <summary>
        /// True when every member type the configuration names is found among the types of the
        /// material (the result is also kept in IsValid).
        /// </summary>
        public bool IsAllOpeningTypesValid(StructuralMaterialType mt, BeamTypesCahce beamCache, TypesFilter typesFilter)
        {
            bool result = true;
            try
            {
                var typesChecker = new TypesChecker(typesFilter);
                // A null Trimmer yields four null entries here, which the filter on the next loop
                // drops along with connections lacking items.
                var connections = new List<CustomConnectionBase>
                {
                    Trimmer?.LeftCustom, Trimmer?.RightCustom, Trimmer?.CenterCustom, Trimmer?.CenterCustomRotated
                };
                foreach (CustomConnectionBase connection in connections.Where(x => x?.Definition?.Items != null))
                {
                    // The non-short-circuiting &= still runs every later check after one fails,
                    // and result stays false once any check returns false.
                    result &= typesChecker.IsAllLayeredTypesValid(connection.Definition.Items, beamCache, mt);
                }
                if (BottomTrimmer?.LeftLayeredTypes?.Types != null)
                {
                    // Each side's bottom trimmer layers are checked only when that side has a type
                    // list.
                    result &= typesChecker.IsAllLayeredTypesValid<SerializedTypeByDepthAndCount>(BottomTrimmer.LeftLayeredTypes.Types, beamCache, mt);
                }
                if (BottomTrimmer?.RightLayeredTypes?.Types != null)
                {
                    result &= typesChecker.IsAllLayeredTypesValid<SerializedTypeByDepthAndCount>(BottomTrimmer.RightLayeredTypes.Types, beamCache, mt);
                }
            }
            catch
            {
                // Any exception during checking counts the configuration as invalid.
                result = false;
            }
            // The result is stored even when it came from an exception.
            IsValid = result;
            return result;
        }
    }
}
