/*
 * Code-behind for a user control that opens an advanced marking-configuration window and decides
 * which parts of that window appear. A button click reads the control's DataContext as an export
 * configuration and builds a view model from the stored marking config. It then gathers element
 * filters chosen by saw type and hands everything to a shared window-showing helper. Every node
 * and visibility flag is derived from the static Core.SawType, so results change whenever the
 * selected CNC type changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MideLia.Common.Filtering.Interfaces;
using MideLia.Common.Filtering.Model;
using MideLia.ElementExtentions.StorageClasses.CNC.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using MideLia.Revit.FramingExtensions4D.Forms;
using MideLia.Revit.MenuBuilder;
using Autodesk.Revit.DB;
using Ac.Mui;
using Localization = Ac.Mui.Localization;

using MideLia.CncWood.Commands;

namespace MideLia.CncWood.ExporterConfiguration.ElementMarking
{
    /// <summary>
    /// Interaction logic for ElementMarkingConfigView.xaml
    /// </summary>
    public partial class ElementMarkingConfigView : UserControl
    {
        public ElementMarkingConfigView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Does nothing unless the DataContext is an ExportConfiguration whose document holder
        /// exposes a UI application. Any exception during setup or display is caught and ignored,
        /// so the click then has no visible effect.
        /// </summary>
        private void buttonConfigureNaming_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                ExportConfiguration exportConfig = DataContext as ExportConfiguration;
                if (exportConfig != null)
                {
                    if (exportConfig.DocH?.UiApp != null)
                    {
                        // The view model wraps the stored marking config and points its document
                        // wrapper at the export configuration's project document. Its settings are
                        // built separately from those passed to ShowForm, but both come from the
                        // same saw type.
                        MarkingConfigTreeWindowVM vm = new MarkingConfigTreeWindowVM(MarkingConfigVM.GetConfig(), GetMarkingConfigUiSettings(), null, null)
                        {
                            RDOC = new WPF_DOC_HACk() { ProjectDocument = exportConfig.DocH.Doc }
                        };
                        System.Collections.Generic.List<IFilterBy<Element, Parameter, object>> _frameelementoptions =  null;
                        // Frame element filters stay null for the two CLT saw types, matching the
                        // plates and studs nodes that GetMarkingConfigUiSettings leaves out for
                        // them.
                        if (Core.SawType != CncType.SlabCLT && Core.SawType != CncType.FloorCLT)
                        {
                            _frameelementoptions = ExporterConfiguration.FrameAnalyzerConfiguration.CollectFrameElementAvailableFilters(exportConfig.DocH, true);
                        }
                        System.Collections.Generic.List<IFilterBy<Element, Parameter, object>> _framedetailsoptions = null;
                        // Detail filters are gathered only for FrameDetails, the same condition
                        // that adds the details node.
                        if (Core.SawType == CncType.FrameDetails)
                        {
                            _framedetailsoptions = ExporterConfiguration.FrameAnalyzerConfiguration.CollectFrameDetailsAvailableFilters(exportConfig.DocH);
                        }
                        // The title joins the current component's display name with the localized
                        // advanced-configuration caption. The directory tied to the configuration
                        // name goes along with both filter lists, either of which may be null.
                        MarkingConfigTMainWindowShower.ShowForm( CncWood.CurrentComponent.Component.DisplayName + ". " +    Localization.GetString("cAdvancedConfiguration"), vm, exportConfig.DocH, cEHelp.GetHelpURL(), GetMarkingConfigUiSettings(), exportConfig.GetDirectoryByConfigName(), _frameelementoptions, _framedetailsoptions);
                    }
                }
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// Builds a new settings object on each call, driven only by Core.SawType. Example: with
        /// SlabCLT, the CLT panels node and common settings tab are added, while the plates, studs,
        /// details and module nodes are not. All print-position controls are collapsed, because
        /// SlabCLT is outside IsPrintElementPositionVisible's list.
        /// </summary>
        public static MarkingConfigUISettings GetMarkingConfigUiSettings()
        {
            // EnablePrintElementPositionMarkingVisible is always collapsed and
            // MarkingTextSettingsVisible always visible, whatever the saw type. The four
            // print-position flags share a single test.
            return new MarkingConfigUISettings()
            {
                AddCommonSettingsTab = Core.SawType != CncType.Column,
                AddDetailsNode = Core.SawType == CncType.FrameDetails,
                AddPlatesMarkingNode = Core.SawType != CncType.SlabCLT && Core.SawType != CncType.FloorCLT,
                AddStudsMarkingNode = Core.SawType != CncType.SlabCLT && Core.SawType != CncType.FloorCLT,
                AddCltPanelsMarkingNode = Core.SawType == CncType.SlabCLT || Core.SawType == CncType.FloorCLT,
                AddModuleMarkingNode = Core.SawType == CncType.Module3D || Core.SawType == CncType.ModulesGroup3D,
                EnablePrintElementPositionMarkingVisible = Visibility.Collapsed,
                PrintElementPositionMarkingVisible = (Core.SawType == CncType.FrameDetails || Core.SawType == CncType.ModulesGroup3D || Core.SawType == CncType.Module3D) ? Visibility.Visible : Visibility.Collapsed,
                MarkingTextSettingsVisible = Visibility.Visible,
                MarkingTextSizeVisible = Core.SawType == CncType.FrameDetails ? Visibility.Visible : Visibility.Collapsed,
                MarkingTextPositionVisible = Core.SawType == CncType.FrameDetails ? Visibility.Visible : Visibility.Collapsed,
                PositionElementMarkingTextSettingsVisible = Core.SawType == CncType.FrameDetails ? Visibility.Visible : Visibility.Collapsed,
                PrintElementPositionSideLayoutMarkingVisible = Core.SawType == CncType.FrameDetails ? Visibility.Visible : Visibility.Collapsed,
                PrintElementPositionGroupVisible = IsPrintElementPositionVisible() ? Visibility.Visible : Visibility.Collapsed,
                PrintElementPositionVisible = IsPrintElementPositionVisible() ? Visibility.Visible : Visibility.Collapsed,
                IncludeRotatedPrintElementPositionVisible = IsPrintElementPositionVisible() ? Visibility.Visible : Visibility.Collapsed,
                IncludeWithCutEndsPrintElementPositionVisible = IsPrintElementPositionVisible() ? Visibility.Visible : Visibility.Collapsed,
                ElementAnnotationTabVisible = Core.SawType == CncType.Module3D || Core.SawType == CncType.ModulesGroup3D ? Visibility.Visible : Visibility.Collapsed
            };
        }

        /// <summary>
        /// True for three framing saw types, FrameDetails, Column and both 3D module types. Every
        /// other type, both CLT types included, hides the print-position controls.
        /// </summary>
        private static bool IsPrintElementPositionVisible()
        {
            return Core.SawType ==CncType.FramingSawEngel ||
                   Core.SawType == CncType.FramingSawEngelProfile ||
                   Core.SawType == CncType.FramingSawHundegger ||
                   Core.SawType == CncType.FrameDetails ||
                   Core.SawType == CncType.Column ||
                   Core.SawType == CncType.ModulesGroup3D ||
                   Core.SawType == CncType.Module3D;
        }
    }
}
