using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.SheetingDimensions;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    /// <summary>
    /// A stored part (panel) configuration for a single-layer part: its layout, marks, offset
    /// from openings, sheet size, special layout, and how the part ends at L, V and
    /// T joins and at free wall ends. Kept as an XML file in the split parts configuration folder.
    /// </summary>
    public class PartConfigurationVM : ConfigurationVMBase
    {
        public PartConfigurationVM()
        {
            InitDisplayAttributes();
        }

        public SheathingLayout SheatingLayoutSettings { get; set; } = new SheathingLayout();

        public SheathingMarks SheatingMarkSettings { get; set; } = new SheathingMarks();

        public SheathingOpeningOffset AdditionalOpeningOffsets { get; set; } = new SheathingOpeningOffset();

        public SheatingDimensions SheatingDimensionSettings { get; set; } = new SheatingDimensions();

        public PartSplitSettings SplitSettings { get; set; } = new PartSplitSettings();

        public SingleLayerCornerConnectionSet LCornerSettings { get; set; } = new SingleLayerCornerConnectionSet();

        public SingleLayerCornerConnectionSet VCornerSettings { get; set; } = new SingleLayerCornerConnectionSet();

        public SingleLayerCornerConnectionSettings TConnectionSettings { get; set; } = new SingleLayerCornerConnectionSettings();

        public SingleLayerFreeEndConnectionSet FreeEndSettings { get; set; } = new SingleLayerFreeEndConnectionSet();

        /// <summary>
        /// Sets the captions and hover pictures of every group; stored values stay as they are.
        /// </summary>
        public void InitDisplayAttributes()
        {
            SheatingDimensionSettings.InitDisplayAttributes(true);
            LCornerSettings.InitDisplayAttributes(false);
            VCornerSettings.InitDisplayAttributes(true);
            TConnectionSettings.InitDisplayAttributes(false);
            FreeEndSettings.InitDisplayAttributes();
        }

        /// <summary>
        /// Writes the configuration to "&lt;name&gt;.xml" in folder, or in the split parts
        /// configuration folder when folder is empty; the folder is created when missing.
        /// </summary>
        public void Persist(string folder)
        {
            if (string.IsNullOrWhiteSpace(folder))
            {
                folder = GLOBAL_PARAMETERS.GetSplitPartsConfigPath();
            }
            PersistTo(folder);
        }

        /// <summary>
        /// Refreshes the names of the division profiles from the open document.
        /// </summary>
        public void UpdateDivisionProfileInfo()
        {
            SheatingLayoutSettings.UpdateTypeInfo(GLOBAL_SETTINGS.DocumentStatic);
        }
    }
}
