/*
 * Builds the sheathing configuration tree in its constructor. It has the same nine nodes, captions
 * keys and tags, in the same order, as the part tree. Every group that belongs to a layer has one
 * tab for the inner and one for the outer sheathing, so nodes hold two or four tabs where the part
 * tree holds one or two. Each tab's Data is that side's group, and each node's Data is the whole
 * configuration.
 */
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.F;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.L;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Layout;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Shared;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    /// <summary>
    /// The tree of the sheathing configuration window for one configuration: a node for the
    /// layout, the sheet size, the opening offsets, the division profiles, the marks, the L, V
    /// and T joins and the free ends, each with its tabs bound to that part of the configuration.
    /// </summary>
    public class SheathingConfigurationTreeWindowVM : ConfigurationTreeWindowVMBase<SheathingConfigurationVM>
    {
        public SheathingConfigurationTreeWindowVM(SheathingConfigurationVM configuration)
            : base(configuration)
        {
            // Run first, so the groups bound below carry their captions and hover pictures when
            // the tabs show them.
            configuration.InitDisplayAttributes();

            // Three tabs: each side's layout (both of its layers) and the special layout shared by
            // the whole configuration.
            AddNode("globalCaptionSheathingLayout", "Sheathing Layout", "SheathingLayout",
                Tab(new SheatingLayoutInnerTabProvider(), configuration.SheatingLayoutSettings.InnerSheathing),
                Tab(new SheatingLayoutOuterTabProvider(), configuration.SheatingLayoutSettings.OuterSheathing),
                Tab(new SplitSettingsTabProvider(), configuration.SplitSettings));
            AddNode("globalCaptionSheatingDimensions", "Sheathing Dimensions", "SheathingDimensions",
                Tab(new SheatingDimensionsTabProvider(), configuration.SheatingDimensionSettings));
            // The opening offsets are kept per side, so the single-side offset tab of the part
            // tree gets an outer counterpart here.
            AddNode("globalCaptionAdditionalOpeningOffset", "Opening Offsets", "AdditionalOpeningOffset",
                Tab(new AdditionalOpeningOffsetInnerTabProvider(), configuration.AdditionalOpeningOffsets.InnerSheathing),
                Tab(new AdditionalOpeningOffsetOutterTabProvider(), configuration.AdditionalOpeningOffsets.OuterSheathing));
            // Binds the same side objects as the layout tabs, so division profiles edited here are
            // those of the layers shown there.
            AddNode("globalCaptionDivisionProfile", "Division Profiles", "DivisionProfile",
                Tab(new DivisionProfileInnerTabProvider(), configuration.SheatingLayoutSettings.InnerSheathing),
                Tab(new DivisionProfileOuterTabProvider(), configuration.SheatingLayoutSettings.OuterSheathing));
            AddNode("globalCaptionSheatingMark", "Marks", "SheatingMark",
                Tab(new SheatingMarkInnerTabProvider(), configuration.SheatingMarkSettings.InnerSheathing),
                Tab(new SheatingMarkOuterTabProvider(), configuration.SheatingMarkSettings.OuterSheathing));
            // Four tabs: the outer corner and the inner corner, each for the inner and the outer
            // sheathing; the same four tab types are used again for the V node.
            AddNode("globalCaptionLConnection", "L Connection", "LConnection",
                Tab(new LOutterCornerInnerTabProvider(), configuration.LCornerSettings.OuterCornerInnerSheatingSettings),
                Tab(new LOuterCornerOuterTabProvider(), configuration.LCornerSettings.OuterCornerOuterSheatingSettings),
                Tab(new LInnerCornerInnerTabProvider(), configuration.LCornerSettings.InnerCornerInnerSheatingSettings),
                Tab(new LInnerCornerOuterTabProvider(), configuration.LCornerSettings.InnerCornerOuterSheatingSettings));
            // Bound to VCornerSettings, so an edit here does not change the L node's settings even
            // though the tab types match.
            AddNode("globalCaptionVConnection", "V Connection", "VConnection",
                Tab(new LOutterCornerInnerTabProvider(), configuration.VCornerSettings.OuterCornerInnerSheatingSettings),
                Tab(new LOuterCornerOuterTabProvider(), configuration.VCornerSettings.OuterCornerOuterSheatingSettings),
                Tab(new LInnerCornerInnerTabProvider(), configuration.VCornerSettings.InnerCornerInnerSheatingSettings),
                Tab(new LInnerCornerOuterTabProvider(), configuration.VCornerSettings.InnerCornerOuterSheatingSettings));
            // One tab for the whole T join, with no inner or outer split, as in the part tree.
            AddNode("globalCaptionTConnection", "T Connection", "TConnection",
                Tab(new ConnectionTabProvider(), configuration.TConnectionSettings));
            // The start and end tabs are shared by both sides; only the settings common to both
            // ends are split into an inner and an outer tab.
            AddNode("globalCaptionFreeEndConnection", "Free Ends", "FreeEndConnection",
                Tab(new FreeEndStartTabProvider(), configuration.FreeEndSettings.FreeEndConnectionSheatingSettings),
                Tab(new FreeEndEndTabProvider(), configuration.FreeEndSettings.FreeEndEndConnectionSheatingSettings),
                Tab(new FreeStartEndInner(), configuration.FreeEndSettings.StartEndConnectionInnerSheatingSettings),
                Tab(new FreeStartEndOuter(), configuration.FreeEndSettings.StartEndConnectionOuterSheatingSettings));
        }
    }
}
