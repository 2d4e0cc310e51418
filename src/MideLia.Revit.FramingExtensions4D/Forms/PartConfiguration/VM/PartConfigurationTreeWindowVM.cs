/*
 * Builds the part configuration tree in its constructor: nine nodes added in a fixed order, which
 * is the order the tree shows them. Each comes from AddNode with a caption key, a default caption
 * and a tag. The node's Data is the whole configuration, while each tab's Data is the one group
 * that tab edits.
 */
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.F;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.L;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Layout;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Shared;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    /// <summary>
    /// The tree of the part configuration window for one configuration: a node for the layout,
    /// the sheet size, the opening offset, the division profiles, the marks, the L, V and T joins
    /// and the free ends, each with its tabs bound to that part of the configuration.
    /// </summary>
    public class PartConfigurationTreeWindowVM : ConfigurationTreeWindowVMBase<PartConfigurationVM>
    {
        public PartConfigurationTreeWindowVM(PartConfigurationVM configuration)
            : base(configuration)
        {
            // Run before any tab is bound, so the groups handed to the tabs carry captions and
            // hover pictures even if they were replaced after the configuration was constructed.
            configuration.InitDisplayAttributes();

            // A single-layer part has one layout, so only the inner layout tab is used, bound to
            // the whole SheathingLayout, beside the special layout tab.
            AddNode("globalCaptionSheathingLayout", "Layout", "SheathingLayout",
                Tab(new SheatingLayoutInnerTabProvider(), configuration.SheatingLayoutSettings),
                Tab(new SplitSettingsTabProvider(), configuration.SplitSettings));
            AddNode("globalCaptionSheatingDimensions", "Dimensions", "SheathingDimensions",
                Tab(new SheatingDimensionsTabProvider(), configuration.SheatingDimensionSettings));
            AddNode("globalCaptionAdditionalOpeningOffset", "Opening Offset", "AdditionalOpeningOffset",
                Tab(new AdditionalOpeningOffsetInnerTabProvider(), configuration.AdditionalOpeningOffsets));
            // Binds the same SheathingLayout object as the layout node, so division profiles
            // edited here are the ones that layout holds.
            AddNode("globalCaptionDivisionProfile", "Division Profiles", "DivisionProfile",
                Tab(new DivisionProfileInnerTabProvider(), configuration.SheatingLayoutSettings));
            AddNode("globalCaptionSheatingMark", "Marks", "SheatingMark",
                Tab(new SheatingMarkInnerTabProvider(), configuration.SheatingMarkSettings));
            // The L and V nodes use the same tab types with new instances; L is bound to
            // LCornerSettings, whose captions come from InitDisplayAttributes(false) in
            // PartConfigurationVM.
            AddNode("globalCaptionLConnection", "L Connection", "LConnection",
                Tab(new LOutterCornerInnerTabProvider(), configuration.LCornerSettings.OuterCorner),
                Tab(new LInnerCornerInnerTabProvider(), configuration.LCornerSettings.InnerCorner));
            // Bound to VCornerSettings, set up by InitDisplayAttributes(true), so these tabs can
            // show captions and pictures that differ from the L node's.
            AddNode("globalCaptionVConnection", "V Connection", "VConnection",
                Tab(new LOutterCornerInnerTabProvider(), configuration.VCornerSettings.OuterCorner),
                Tab(new LInnerCornerInnerTabProvider(), configuration.VCornerSettings.InnerCorner));
            AddNode("globalCaptionTConnection", "T Connection", "TConnection",
                Tab(new ConnectionTabProvider(), configuration.TConnectionSettings));
            // Three tabs: the start of a free end, its end, and the settings shared by both ends.
            AddNode("globalCaptionFreeEndConnection", "Free Ends", "FreeEndConnection",
                Tab(new FreeEndStartTabProvider(), configuration.FreeEndSettings.FreeEndConnectionSheatingSettings),
                Tab(new FreeEndEndTabProvider(), configuration.FreeEndSettings.FreeEndEndConnectionSheatingSettings),
                Tab(new FreeStartEndInner(), configuration.FreeEndSettings.StartEndConnectionSheatingSettings));
        }
    }
}
