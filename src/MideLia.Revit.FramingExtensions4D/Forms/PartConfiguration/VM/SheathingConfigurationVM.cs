using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.SheetingDimensions;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    /// <summary>
    /// A stored sheathing configuration: how the inner and outer sheathing (each with a first and
    /// second layer) is laid out, marked, kept away from openings and cut to sheet size, and how
    /// its sheets end at L, V and T joins and at free wall ends. Kept as an XML file in the split
    /// sheathing configuration folder.
    /// </summary>
    public class SheathingConfigurationVM : ConfigurationVMBase
    {
        public SheathingConfigurationVM()
        {
            InitDisplayAttributes();
        }

        public SheathingLayoutSet SheatingLayoutSettings { get; set; } = new SheathingLayoutSet();

        public SheatingMarkSet SheatingMarkSettings { get; set; } = new SheatingMarkSet();

        public SheathingAdditionalOpeningOffsetSet AdditionalOpeningOffsets { get; set; } = new SheathingAdditionalOpeningOffsetSet();

        public SheatingDimensions SheatingDimensionSettings { get; set; } = new SheatingDimensions();

        public PartSplitSettings SplitSettings { get; set; } = new PartSplitSettings();

        public CornerConnectionSet LCornerSettings { get; set; } = new CornerConnectionSet();

        /// <summary>
        /// The L corner settings under the name the framing of L corners reads them by.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public CornerConnectionSet LConnectionSettings => LCornerSettings;

        public CornerConnectionSet VCornerSettings { get; set; } = new CornerConnectionSet();

        public CornerConnectionSettings TConnectionSettings { get; set; } = new CornerConnectionSettings();

        public FreeEndConnectionSet FreeEndSettings { get; set; } = new FreeEndConnectionSet();

        /// <summary>
        /// Sets the captions and hover pictures of every group; stored values stay as they are.
        /// </summary>
        public void InitDisplayAttributes()
        {
            SheatingLayoutSettings.InitDisplayAttributes();
            SheatingMarkSettings.InitDisplayAttributes();
            AdditionalOpeningOffsets.InitDisplayAttributes();
            SheatingDimensionSettings.InitDisplayAttributes(false);
            LCornerSettings.InitDisplayAttributes(false);
            VCornerSettings.InitDisplayAttributes(true);
            TConnectionSettings.InitDisplayAttributes(false);
            FreeEndSettings.InitDisplayAttributes();
        }

        /// <summary>
        /// Writes the configuration to "&lt;name&gt;.xml" in the split sheathing configuration
        /// folder, creating the folder when missing.
        /// </summary>
        public void Persist()
        {
            PersistTo(GLOBAL_PARAMETERS.GetSplitSheathingPartsConfigPath());
        }

        /// <summary>
        /// Refreshes the names of the division profiles of all four layers from the open document.
        /// </summary>
        public void UpdateDivisionProfileInfo()
        {
            var doc = GLOBAL_SETTINGS.DocumentStatic;
            SheatingLayoutSettings.InnerSheathing.FirstLayer.UpdateTypeInfo(doc);
            SheatingLayoutSettings.InnerSheathing.SecondLayer.UpdateTypeInfo(doc);
            SheatingLayoutSettings.OuterSheathing.FirstLayer.UpdateTypeInfo(doc);
            SheatingLayoutSettings.OuterSheathing.SecondLayer.UpdateTypeInfo(doc);
        }
    }
}
