/*
 * Builds the add-in's ribbon when the application starts: it creates one tab, then adds panels to
 * it in a fixed order and fills each panel with push buttons through AddButton. Each button is
 * tied to an IExternalCommand class, which Revit looks up by full type name in the assembly file
 * that holds FramingRibbon. Panels and buttons appear in the order they are created here, so
 * reordering these calls reorders the ribbon. The only state involved is the tab name, which every
 * CreateRibbonPanel call repeats to attach its panel to this tab.
 */
using Autodesk.Revit.UI;
using MideLia.Revit.FramingExtensions4D.Classes.Commands;
using MideLia.Utilities.AppDomainUtils;

namespace MideLia.Revit.FramingExtensions4D.Ribbon
{
    /// <summary>
    /// Builds the add-in's ribbon tab: one push button a job.
    /// </summary>
    public static class FramingRibbon
    {
        public static void Create(UIControlledApplication application)
        {
            // The tab name comes from the application domain settings rather than a literal, and
            // the same value is passed to every panel below, so it must be read once and the tab
            // created before any panel is added.
            string tabName = ConfigAppDomain.GetPanelNameBySmartDock();
            application.CreateRibbonTab(tabName);

            // Buttons go on the panel in the order added, so "Help" comes before "Element Info" on
            // the Settings panel.
            RibbonPanel settings = application.CreateRibbonPanel(tabName, "Settings");
            AddButton<HelpCommand>(settings, "Help");
            AddButton<ElementInfoCommand>(settings, "Element Info");

            RibbonPanel framing = application.CreateRibbonPanel(tabName, "Framing");
            AddButton<FrameCommand>(framing, "Frame");
            AddButton<UpdateFrameCommand>(framing, "Update Frame");
            AddButton<DeleteFrameCommand>(framing, "Delete Frame");
            AddButton<ResetFrameCommand>(framing, "Reset to Default");
            AddButton<AnalyticalLinesCommand>(framing, "Analytical Lines");
            AddButton<FrameAreaCommand>(framing, "Frame Area");
            AddButton<ModifyPartSplitCommand>(framing, "Modify Part Split");
            AddButton<FrameSettingsCommand>(framing, "Frame Settings");

            RibbonPanel marks = application.CreateRibbonPanel(tabName, "Marks");
            AddButton<NumberingSetupCommand>(marks, "Numbering Setup");

            RibbonPanel assemblies = application.CreateRibbonPanel(tabName, "Assemblies");
            AddButton<AssemblyCopiesCommand>(assemblies, "Assembly Copies");

            RibbonPanel configurations = application.CreateRibbonPanel(tabName, "Configurations");
            AddButton<FramingConfigurationsCommand>(configurations, "Framing Configurations");
            AddButton<FrameDetailsConfigurationCommand>(configurations, "Frame Details Configuration");
            AddButton<OpeningConfigurationsCommand>(configurations, "Opening Configurations");
            AddButton<PartConfigurationsCommand>(configurations, "Sheathing and Parts");
            AddButton<CustomJoinsCommand>(configurations, "Custom Joined Studs");
            AddButton<ModifyFramingTypesCommand>(configurations, "Modify Framing Types");
            AddButton<SmartAssembliesCommand>(configurations, "Smart Assemblies");

            RibbonPanel members = application.CreateRibbonPanel(tabName, "Frame Members");
            AddButton<FlipStudCommand>(members, "Flip Stud");
            AddButton<DeleteStudCommand>(members, "Delete Stud");
            AddButton<RestoreDeletedStudsCommand>(members, "Restore Deleted Studs");
            AddButton<MoveStudCommand>(members, "Move Stud");
            AddButton<RestoreMovedStudsCommand>(members, "Restore Moved Studs");
            AddButton<AddCopiedElementCommand>(members, "Add Copied Element");
            AddButton<DeleteCopiedElementsCommand>(members, "Delete Copied Elements");
            AddButton<AddExternalFreeFrameElementCommand>(members, "Add External Free Frame Element");
            AddButton<RemoveExternalFreeFrameElementCommand>(members, "Remove External Free Frame Element");
            AddButton<TrimExtendCommand>(members, "Trim/Extend");

            RibbonPanel alignment = application.CreateRibbonPanel(tabName, "Alignment");
            AddButton<AlignStudsBySelectedStudCommand>(alignment, "Align Studs by Selected Stud");
            AddButton<AlignStudsByExternalStudCommand>(alignment, "Align Studs by External Stud");
            AddButton<AlignStudsByExternalFaceAndStudFaceCommand>(alignment, "Align Studs by External Face and Stud Face");
            AddButton<AlignStudsByTwoFacesCommand>(alignment, "Align Studs by Two Faces");
            AddButton<AlignStudsByTwoExternalStudsCommand>(alignment, "Align Studs by Two External Studs");
            AddButton<AlignVerticalSidingCommand>(alignment, "Align Vertical Siding");
            AddButton<AlignCripplesWithStudsCommand>(alignment, "Align Cripples with Studs");
            AddButton<AlignCripplesWithLeftStudCommand>(alignment, "Align Cripples with Nearest Left Stud");
            AddButton<AlignNoggingsCommand>(alignment, "Align Noggings");
            AddButton<SetFrameMaxSpacingCommand>(alignment, "Set Frame Max Spacing");

            RibbonPanel dimensions = application.CreateRibbonPanel(tabName, "Dimensions");
            AddButton<SmartDimensionsCommand>(dimensions, "Smart Dimensions");
            AddButton<UpdateDimensionsCommand>(dimensions, "Update Dimensions");
            AddButton<DeleteDimensionsCommand>(dimensions, "Delete Dimensions");
            // Dimensions, Details and CNC are built the same way; the CNC buttons use fully
            // qualified command types from another namespace but still point at this assembly's
            // file.
            RibbonPanel details = application.CreateRibbonPanel(tabName, "Details");
            AddButton<SmartDetailsCommand>(details, "Smart Details");
            AddButton<SmartDetailsConfigurationCommand>(details, "Smart Details Configuration");
            RibbonPanel cnc = application.CreateRibbonPanel(tabName, "CNC");
            AddButton<MideLia.CncWood.Commands.ExportConfigurationCommand>(cnc, "Export Configuration");
            AddButton<MideLia.CncWood.Commands.ExportToCncCommand>(cnc, "Export to CNC");
            AddButton<MideLia.CncWood.Commands.MarkingConfigurationCommand>(cnc, "Marking Configuration");
        }

        /// <summary>
        /// The TCommand constraint rejects at compile time any type that is not an external
        /// command. The button's internal name is the command's short type name, and Revit requires
        /// it to be unique within its panel, so two commands with the same short name from
        /// different namespaces could not share a panel. The returned button is ignored by Create.
        /// </summary>
        private static PushButton AddButton<TCommand>(RibbonPanel panel, string text) where TCommand : IExternalCommand
        {
            // For example, AddButton<FrameCommand>(framing, "Frame") gives the name
            // "FrameCommand", the label "Frame" and the class name
            // "MideLia.Revit.FramingExtensions4D.Classes.Commands.FrameCommand", loaded from the
            // location of the assembly that holds FramingRibbon.
            var data = new PushButtonData(typeof(TCommand).Name, text, typeof(FramingRibbon).Assembly.Location,
                typeof(TCommand).FullName);
            // AddItem returns a general ribbon item; data built as PushButtonData yields a push
            // button, so the cast holds.
            return (PushButton)panel.AddItem(data);
        }
    }
}
