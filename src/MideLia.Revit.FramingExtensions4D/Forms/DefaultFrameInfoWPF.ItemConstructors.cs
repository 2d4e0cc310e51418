/*
 * Builds the settings form for one kind of framing item per constructor: a T connection,
 * horizontal or vertical additional elements, stud splits, vertical blocks, brace groups and
 * bracing info. Each constructor chains to the (host type, filter) constructor, stores the window,
 * mode and document, creates one view-model, has it build its rule parameters and wraps it as the
 * only child of a single tree node added to treeTabs. Most constructors then re-trigger the
 * beam-type rule parameter and call ReInitByConfigurationType with the frame's configuration type.
 * The stud-split and vertical-block constructors skip those steps and hand their view-model back
 * through an out parameter. AdditionalStudSelectExternalElementChanged is the callback some
 * view-models use to relabel the window's OK button.
 */
using System;
using System.Linq;
using System.Windows;
using MideLia.CollectionExtensions.Collections;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Model;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups.VM;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using MideLia.Revit.FramingExtensions4D.Classes.Split.StudSplit;
using MideLia.Revit.FramingExtensions4D.Classes.Split.StudSplit.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.RibbonHelper;
using MideLia.Revit.WPFStyles.ObservableCollections;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using ICommand = Ac.Products.Core.ICommand;

namespace MideLia.Revit.FramingExtensions4D.Forms
{
    public partial class DefaultFrameInfoWPF
    {
        #region For Calculate Default

        /// <summary>
        /// T-connection form: the T-join view-model is built with the form's type filter and the
        /// frame's wood-formula flag, then fills its rule parameters from the join info, document,
        /// frame and beam-type cache.
        /// </summary>
        public DefaultFrameInfoWPF(TJoinInfo tJoinInfooo, TotalFrame frame, Document doc, int mode, MainWindow mainWindow, BeamTypesCahce beamCache, FrameHostType ft)
            : this(ft, frame.CommonWallFrameInfo.Filter)
        {
            _formWindow = mainWindow;

            _tJoinInfooo = tJoinInfooo;
            _mode = mode;
            _frame = frame;
            // Defaults are read from the frame before any view-model is created; other
            // constructors in this file read DefaultCommonFramingSettings.ConfigType from this
            // field right after.
            _defaultsFrameInfo = _frame.GetDefaultFrameInfo();
            _doc = doc;

            // A fresh collection per constructor, so the form shows only the one tree node added
            // below.
            treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();


            #region T


            tJoinInfo = new TJoinInfoVM(_typesFilter, frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements);

            // The configuration type is computed from the frame here and again for
            // ReInitByConfigurationType at the end, so both calls see the same value.
            tJoinInfo.CreateRuleParameters(tJoinInfooo, doc, frame, beamCache,
                                           TotalFrameExtensionMethods.GetConfigurationType(frame));

            // The tree node needs a collection of providers even though it holds a single
            // view-model.
            var chil = new ObservableCollectionEx<IRuleParameterExtendedProvider>
            {
                tJoinInfo
            };

            // Unlike the other constructors, the label is a fixed string and the icon a pack URI
            // into this assembly rather than an entry from treeInfo.
            var par = new NameIRuleParameterProviderExtended("T Connection", chil, "")
                      {
                          ImageResourceName =
                              @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component/Forms/Resources/Images/Tree/T_Connections.png"
                      };
            treeTabs.Add(par);
            // Runs after CreateRuleParameters, because the beam-type parameter it looks up exists
            // only once the rule parameters are built.
            ReTriggerBeamTypesTJoin();

            #endregion

            // Done last so the re-initialisation sees the completed tree and view-model.
            ReInitByConfigurationType(TotalFrameExtensionMethods.GetConfigurationType(frame));
        }

        /// <summary>
        /// Horizontal additional element form; the view-model comes from a factory that also
        /// receives the show reason, so new and modified elements can be set up differently.
        /// </summary>
        public DefaultFrameInfoWPF(AdditionalElementCreateData additionalElementInfo, TotalFrame frame, Document doc, int mode, MainWindow mainWindow, BeamTypesCahce beamCache, FrameHostType ft, FormShowReason formShowReason)
            : this(ft, frame.CommonWallFrameInfo.Filter)
        {
            _formWindow = mainWindow;

            _additionlElementInfo = additionalElementInfo;
            _mode = mode;
            _frame = frame;
            _defaultsFrameInfo = _frame.GetDefaultFrameInfo();

            _doc = doc;

            treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();

            _horAdditionalElementInfoVM = HorizontalAdditonalNoggingVmFactory.CreateStandard(_additionlElementInfo, frame, _typesFilter, frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements, doc, formShowReason);

            // The configuration type is taken from the cached defaults, and the structural
            // material type from the global state rather than from an argument.
            _horAdditionalElementInfoVM.CreateRuleParameters(doc, "", beamCache, _defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType, GLOBAL_STATE.GetCurrentStructuralMaterialType());
            
            // The view-model gets a localized display name, while the tree node below is labelled
            // from treeInfo.
            _horAdditionalElementInfoVM.DisplayName = FramingLocalizationUtils.GetString("tabHorizontalAdditionalElements");
            
            string str = treeInfo.HorAdditionalElements.DisplayName;
            ObservableCollectionEx<IRuleParameterExtendedProvider> child = new ObservableCollectionEx<IRuleParameterExtendedProvider>
                                                                     {
                                                                         _horAdditionalElementInfoVM
                                                                     };
            var par = new NameIRuleParameterProviderExtended(str, child, "HorAdditionalElements")
                      {
                          ImageResourceName = treeInfo.HorAdditionalElements.ResourceImage
                      };
            treeTabs.Add(par);

            // ReTriggerBeamType searches tJoinInfo's rule parameters by a name fragment; any
            // exception it meets is swallowed, so construction still reaches the
            // re-initialisation.
            ReTriggerBeamType();

            ReInitByConfigurationType(TotalFrameExtensionMethods.GetConfigurationType(frame));
        }

        #region SplitStud

        /// <summary>
        /// Stud-split form; it sets neither _frame nor _defaultsFrameInfo and returns its
        /// view-model through the out parameter so the caller can read the edited settings.
        /// </summary>
        public DefaultFrameInfoWPF(StudSplitSettings additionalElementInfo, TotalFrame frame, Document doc, int mode, MainWindow mainWindow, FrameHostType ft, FormShowReason formShowReason, string tabCaption, out SplitStudSettingsVm splitStudSettingsVm)
            : this(ft, frame.CommonWallFrameInfo.Filter)
        {
            _formWindow = mainWindow;
            _mode = mode;
            _doc = doc;

            treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();

            // Captures mainWindow so the view-model can enable or disable the OK button directly,
            // for example while its input is invalid.
            Action<bool> okButtonAssigner =
                (enable) =>
                    {
                        mainWindow.buttonOk.IsEnabled = enable;
                    };

            splitStudSettingsVm = new SplitStudSettingsVm(additionalElementInfo, tabCaption, okButtonAssigner);


            splitStudSettingsVm.CreateRuleParameters(doc, formShowReason);
            // The caller's caption becomes both the view-model's display name and the tree node
            // label.
            splitStudSettingsVm.DisplayName = tabCaption;
            string str = splitStudSettingsVm.DisplayName;
            ObservableCollectionEx<IRuleParameterExtendedProvider> child = new ObservableCollectionEx<IRuleParameterExtendedProvider>
                                                                     {
                                                                         splitStudSettingsVm
                                                                     };
            var par = new NameIRuleParameterProviderExtended(str, child, "XX")
                      {
                          ImageResourceName = treeInfo.HorAdditionalElements.ResourceImage
                      };
            // No beam-type re-trigger or configuration re-initialisation follows for this form.
            treeTabs.Add(par);
        }

        #endregion SplitStud

        #region HeaderSplit

        /// <summary>
        /// Vertical-block form; the material type comes in as an argument instead of from the
        /// global state, and the view-model is handed back through the out parameter.
        /// </summary>
        public DefaultFrameInfoWPF(AdditionalVerticalBlockSettings settings, TotalFrame frame, Document doc, int mode, MainWindow mainWindow, BeamTypesCahce beamCache, FrameHostType ft, Autodesk.Revit.DB.Structure.StructuralMaterialType mt, string tabCaption, out AdditionalVerticalBlockVm settingsVm)
            : this(ft, frame.CommonWallFrameInfo.Filter)
        {
            _formWindow = mainWindow;
            _mode = mode;
            _doc = doc;

            treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();

            Action<bool> okButtonAssigner =
                (enable) =>
                {
                    mainWindow.buttonOk.IsEnabled = enable;
                };

            // AdditionalStudSelectExternalElementChanged is passed as the callback, so the
            // view-model can switch the OK button caption; the filter comes straight from the
            // frame's settings.
            settingsVm = new AdditionalVerticalBlockVm(settings, frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements, AdditionalVerticalBlockVm.GetStudType(), true,
                frame.CommonWallFrameInfo.Filter, doc, AdditionalStudSelectExternalElementChanged, false);

            // Rule parameters are built through the custom-join variant using the beam-type cache,
            // the frame's configuration type and the given material type.
            settingsVm.CreateCustomJoinRuleParameters(beamCache, TotalFrameExtensionMethods.GetConfigurationType(frame), mt, true);

            settingsVm.DisplayName = tabCaption;
            string str = settingsVm.DisplayName;
            ObservableCollectionEx<IRuleParameterExtendedProvider> child = new ObservableCollectionEx<IRuleParameterExtendedProvider>
                                                                     {
                                                                         settingsVm
                                                                     };
            var par = new NameIRuleParameterProviderExtended(str, child, "XX")
            {
                ImageResourceName = treeInfo.HorAdditionalElements.ResourceImage
            };
            // As with the stud split, the tab is added without a beam-type re-trigger or
            // configuration re-initialisation.
            treeTabs.Add(par);
        }

        #endregion HeaderSplit

        #region Bracings

        /// <summary>
        /// Brace-group form; the view-model edits the group's Settings object and is always built
        /// with the ModifyInstanceConfiguration reason.
        /// </summary>
        public DefaultFrameInfoWPF(BraceGroup braceGroup, TotalFrame frame, Document doc, int mode, MainWindow mainWindow, BeamTypesCahce beamCache, FrameHostType ft, FormShowReason formShowReason)
            : this(ft, frame.CommonWallFrameInfo.Filter)
        {
            _formWindow = mainWindow;

            _mode = mode;
            _frame = frame;
            _defaultsFrameInfo = _frame.GetDefaultFrameInfo();
            _doc = doc;

            treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();

            _bracingGroupInfoVM = new BraceGroupSettingsVM(braceGroup.Settings, FormShowReason.ModifyInstanceConfiguration, _typesFilter, TotalFrameExtensionMethods.GetConfigurationType(frame), frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements);

            // Rule parameters use the configuration type from the cached defaults, so
            // _defaultsFrameInfo must be set above first.
            _bracingGroupInfoVM.CreateRuleParameters(doc, "", beamCache, _defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType);

            // Label and icon come from treeInfo's Brace entry, the same entry the bracing-info
            // constructor uses.
            var str = treeInfo.Brace.DisplayName;
            var child = new ObservableCollectionEx<IRuleParameterExtendedProvider>
            {
                _bracingGroupInfoVM
            };
            var par = new NameIRuleParameterProviderExtended(str, child, "Brace")
            {
                ImageResourceName = treeInfo.Brace.ResourceImage
            };
            treeTabs.Add(par);

            ReTriggerBeamType();

            ReInitByConfigurationType(TotalFrameExtensionMethods.GetConfigurationType(frame));
        }

        /// <summary>
        /// Bracing-info form; it follows the brace-group steps but takes the configuration type for
        /// its rule parameters directly from the frame.
        /// </summary>
        public DefaultFrameInfoWPF(BracingInfo bracingInfo, TotalFrame frame, Document doc, int mode, MainWindow mainWindow, BeamTypesCahce beamCache, FrameHostType ft)
            : this(ft, frame.CommonWallFrameInfo.Filter)
        {
            _formWindow = mainWindow;
            _mode = mode;
            _frame = frame;
            _defaultsFrameInfo = _frame.GetDefaultFrameInfo();
            _doc = doc;

            treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();

            _bracingInfoVM = new BracingInfoVM(bracingInfo, _typesFilter, TotalFrameExtensionMethods.GetConfigurationType(frame), frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements);
            _bracingInfoVM.CreateRuleParameters(doc, "", beamCache, TotalFrameExtensionMethods.GetConfigurationType(frame));

            var str = treeInfo.Brace.DisplayName;
            var child = new ObservableCollectionEx<IRuleParameterExtendedProvider>
            {
                _bracingInfoVM
            };
            var par = new NameIRuleParameterProviderExtended(str, child, "Brace")
            {
                ImageResourceName = treeInfo.Brace.ResourceImage
            };
            treeTabs.Add(par);

            ReTriggerBeamType();

            ReInitByConfigurationType(TotalFrameExtensionMethods.GetConfigurationType(frame));
        }

        #endregion Bracings

        #region AdditionalElements

        /// <summary>
        /// Vertical additional element form; isModify decides whether the select-external-element
        /// callback is wired, and the element type and button flag are passed on to the rule
        /// parameters.
        /// </summary>
        public DefaultFrameInfoWPF(AdditionalVerticalInfo additionalInfo, TotalFrame frame, Document doc, int mode, MainWindow mainWindow, BeamTypesCahce beamCache, FrameHostType ft, bool isModify, AdditionalElementType additionalElementType, bool showSelectStartOffsetElementButton = false)
            : this(ft, frame.CommonWallFrameInfo.Filter)
        {
            _formWindow = mainWindow;
            _additionlVertElementInfo = additionalInfo;
            _mode = mode;
            _frame = frame;
            _defaultsFrameInfo = _frame.GetDefaultFrameInfo();
            _doc = doc;

            treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();

            // With no callback while modifying, the OK button keeps its normal caption; when
            // creating, the view-model can switch it to the select-external-element caption.
            if (isModify)
            {
                _verAdditionalElementInfoVM = new VerAdditionalElementVM(_additionlVertElementInfo, TotalFrameExtensionMethods.GetConfigurationType(frame), _typesFilter, null);
            }
            else
            {
                _verAdditionalElementInfoVM = new VerAdditionalElementVM(_additionlVertElementInfo, TotalFrameExtensionMethods.GetConfigurationType(frame), _typesFilter, AdditionalStudSelectExternalElementChanged);
            }
            
            // The last flag is true only when the button was requested and the type is
            // SupportStudVertical; a request for any other element type passes false.
            _verAdditionalElementInfoVM.CreateRuleParameters(doc, beamCache, _defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType,
                GLOBAL_STATE.GetCurrentStructuralMaterialType(),
                additionalElementType,
                isModify,
                showSelectStartOffsetElementButton && additionalElementType == AdditionalElementType.SupportStudVertical);
            
            string str = treeInfo.HorAdditionalElements.DisplayName;
            ObservableCollectionEx<IRuleParameterExtendedProvider> child = new ObservableCollectionEx<IRuleParameterExtendedProvider>
                                                                     {
                                                                         _verAdditionalElementInfoVM
                                                                     };
            // The icon comes from the vertical entry of treeInfo while the label above comes from
            // its horizontal entry.
            var par = new NameIRuleParameterProviderExtended(str, child, "VerAdditionalElements")
                      {
                          ImageResourceName = treeInfo.VerAdditionalElements.ResourceImage
                      };
            treeTabs.Add(par);

            ReTriggerBeamType();

            ReInitByConfigurationType(TotalFrameExtensionMethods.GetConfigurationType(frame));
        }

        /// <summary>
        /// Called by view-models when the select-external-element option changes: true shows the
        /// localized select-external-element caption on OK, false restores the localized OK
        /// caption. It reads _formWindow, which each constructor assigns first.
        /// </summary>
        private void AdditionalStudSelectExternalElementChanged(bool selectExternalElement)
        {
            if (selectExternalElement)
            {
                _formWindow.buttonOk.Content = Ac.Mui.Localization.GetString("buttonSelectExternalElement");
            }
            else
            {
                _formWindow.buttonOk.Content = Ac.Mui.Localization.GetString("buttonOK");
            }
        }

        #endregion AdditionalElements

        #endregion For Calculate Default

        #region Методы


        #region TJoin

        /// <summary>
        /// Finds the parameter whose name is exactly the group name plus "ruleBeamType"; for a
        /// group name "A" that is "AruleBeamType". If none matches, FirstOrDefault passes null on,
        /// and any exception is caught so the constructor goes on.
        /// </summary>
        private void ReTriggerBeamTypesTJoin()
        {
            try
            {
                try
                {
                    RetriggerRuleParameter(tJoinInfo.RuleParameters.FirstOrDefault(x => x.Name == tJoinInfo.GroupName + "ruleBeamType"));
                }
                catch
                {
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Matches the first rule parameter whose name merely contains "ruleBeamType", whatever its
        /// prefix; exceptions are swallowed just as in the T-join variant.
        /// </summary>
        private void ReTriggerBeamType()
        {
            try
            {
                try
                {
                    RetriggerRuleParameter(
                        tJoinInfo.RuleParameters.FirstOrDefault(
                            x => x.Name.Contains("ruleBeamType")));

                }
                catch
                {
                }
            }
            catch
            {
            }
        }
        #endregion

        #endregion
    }
}
