/*
 * Builds the rule-parameter tabs for a framing-defaults form and reacts to edits of its common
 * settings. The constructor creates four view-model managers, one each for details on horizontal
 * elements, holes on vertical elements, details on studs and additional details. It fills each
 * manager from the matching part of a FrameDetailsConfiguration, wraps it as a collapsed tree tab
 * and adds it to treeTabs in that order. The PropertyChanged handler routes changes of named rule
 * parameters to copy helpers. Material or configuration changes go to a refresh callback: the
 * multi-config controller when one is set, otherwise the delegate stored by the constructor.
 */
using Ac.Mui;
using Localization = Ac.Mui.Localization;
using Tallenex.Revit.AC3DWrapper;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using MideLia.CommonControls.Filtering.Implementations;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.CommonControls.Filtering.WpfControls;
using MideLia.Revit.Extentions;
using MideLia.Revit.FramingDimensioning.Model;
using MideLia.Revit.FramingExtensions4D.Classes;
using MideLia.Revit.FramingExtensions4D.Classes.Configuration;
using MideLia.Revit.FramingExtensions4D.Classes.Configuration.ConfigurationFilters;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Creation.Configuration;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.ConfigTemplates;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Details;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm.AdditionalDetailsVm;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.FilterTypes;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Ridge;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Storage;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Storage.StorageAdapters;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Hosts;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.OpeningConfig;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups.VM;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Create;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.ViewModel;
using MideLia.Revit.FramingExtensions4D.Forms.HashMaker;
using MideLia.Revit.FramingExtensions4D.Forms.Opennings.FrameOpenings;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.FramingExtensions4D.Infrastructure;
using MideLia.Revit.FramingExtensions4D.Infrastructure.Framing.DetailHelperClasses;
using MideLia.Revit.FramingExtensions4D.UserConfig.DetailsBlockData;
using MideLia.Revit.FramingExtensions4D.Utils.DoubleConversion;
using MideLia.Revit.WPFStyles;
using MideLia.Revit.WPFStyles.ObservableCollections;
using MessageBoxExV01;
using OwnerDrawnTreeView1;
using System;
using System.ComponentModel;
using System.Data;
using System.IO.Ports;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using TreeView1.ucExpandCollapseAll;

namespace MideLia.Revit.FramingExtensions4D.Forms
{
    public partial class DefaultFrameInfoWPF
    {
        #region Private Fields

        /// <summary>
        /// Not read or written in this part of the class.
        /// </summary>
        private bool _valueChanging;

        private FrameHostType _frameType;

        private DefaultFrameInfo _defaultsFrameInfo;
        /// <summary>
        /// Replaced by the constructor with a new collection, so any tabs added earlier by the
        /// chained constructor are not kept here.
        /// </summary>
        private ObservableCollectionEx<NameIRuleParameterProviderExtended> treeTabs;

        private OpeningVmsManager _openingVmsManager;

        private JoindeOpeningVmsManager _joinedOpeningVmsManager;

        /// <summary>
        /// Backing store for the common settings; PropertyChanged reads "useForAll_Rule" and
        /// "CommonTypeInfoBaseruleMaterial" from CommonSettingsVm.RuleParameters.
        /// </summary>
        private CommonFramingSettingsVM commonSettingsVM;

        public InstanceToolSettingsVM instanceToolSettingsVM;

        public TypeToolSettingsVM typeToolSettingsVM;

        private FrameConfigurationsFilterVm _configurationsFilter;

        public FilterTypesVm _filterTypesVm;

        private LJoinInfoVM lJoinInfoOuter;

        private LJoinInfoVM lJoinInfoInternal;

        private TJoinInfoVM tJoinInfo;

        private FJoinsVmManager FreeJoinsManager;

        private VJoinsVmManager VJoinsManager;

        public NoggingInfoVmsManager StandartNoggingsManager;

        private NoggingInfoVmsManager VerticalNoggingsManager;

        private NoggingInfoVmsManager CutOpeningNoggingsManager;
        /// <summary>
        /// Holds five tab view models built from DetailsOnStud with the flag pair (true, true).
        /// </summary>
        private DetailOnStudVmManager DetailsOnStudManager;
        /// <summary>
        /// Holds five tab view models built from DetailsOnPlates, all created with the flag pair
        /// (true, false).
        /// </summary>
        private DetailsOnPlateVmManager DetailsOnPlateManager;

        /// <summary>
        /// Same manager type as DetailsOnPlateManager but filled from HolesOnPlates with the flag
        /// pair (false, false), so the two are separate instances with separate tabs.
        /// </summary>
        private DetailsOnPlateVmManager HolesOnPlateManager;
        
        /// <summary>
        /// Holds six tab view models built from AdditionalDetails.AdditionalTabs[0] to [5].
        /// </summary>
        private AdditionalDetailVmManager AdditionalDetailsManager;

        private RidgeVmsManager _ridgeVmsManager;

        private PlateVmsManager _plateVmsManager;

        private TotalFrame _frame;

        private Document _doc;

        private int _mode;

        private FrameOpening _fOpening;

        private DefaultOpeningFrameInfo _fOpeningSettings;

        private TJoinInfo _tJoinInfooo;

        private AdditionalElementCreateData _additionlElementInfo;

        private AdditionalVerticalInfo _additionlVertElementInfo;

        private EndFrameSegment _endSegment;

        private VerticalFreeNogingInfoVM _verticalFreeNoggingInfoVM;

        private NoggingBlockVm _horAdditionalElementInfoVM;

        private VerAdditionalElementVM _verAdditionalElementInfoVM;

        private BracingInfoVM _bracingInfoVM;

        private BracingInfoVM _bracingCornerInfoVM;

        private BraceGroupSettingsVM _bracingGroupInfoVM;

        private IMultiConfigController _formMultiConfigController;

        /// <summary>
        /// Public and optional; when non-null it receives a material-only refresh after the common
        /// material parameter changes.
        /// </summary>
        public TemporaryOpeningConfigOrOpeningToOpeningJoinManager CC;

        /// <summary>
        /// Readonly, so it can only be set in a constructor; the main constructor sets it from its
        /// mainWindow argument.
        /// </summary>
        private readonly MainWindow _formWindow;

        /// <summary>
        /// Fallback refresh target, used only when FormMultiConfigController is null.
        /// </summary>
        private Action<ConfigurationType, StructuralMaterialType> _refreshControls;

        private FrameInfoOpeningConfig _openingConfig;




        private JoinedTrimmerVM _joinedTrimmerVM;
        private JoinedBottomTrimmerVM _joinedBottomTrimmerVm;
        private JoinedBottomTrimmerCustomVm _joinedBottomTrimmerCustomVm;

        private JoinedOpeningConfig _joinedOpeningConfig;

        private BothEndModifyVmManager _bothFrameEndsModifyVm;

        private TypesFilter _typesFilter;


        /// <summary>
        /// Win32 GDI function that releases a GDI object handle and returns true on success.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        #endregion

        #region Public Properties

        /// <summary>
        /// Set from the constructor's detailConfiguration argument before any tab is built.
        /// </summary>
        public FrameDetailsConfiguration DetailsConfiguration { get; set; }

        #endregion

        #region Public Constructors

    

        /// <summary>
        /// Runs the two-argument constructor first with the frame host type and an empty types
        /// filter, then builds the detail and hole tabs. The ct value is passed to every tab view
        /// model and to every CreateRuleParameters call.
        /// </summary>
        public DefaultFrameInfoWPF(
            FrameDetailsConfiguration detailConfiguration,
            Document doc,
            BeamTypesCahce globalDetails,
            MainWindow mainWindow,
            FrameHostType ft,
            ConfigurationType ct,
            Action<ConfigurationType, StructuralMaterialType> refreshControls,
            StructuralMaterialType mt) : this(ft, GetEmptyTypesFilter())
        {
            // Any exception while building is swallowed. The steps after the failing one are
            // skipped, so the form can open with fewer tabs and with later managers never created.
            try
            {
                // Set first so DetailsConfiguration is available even if building a tab fails.
                DetailsConfiguration = detailConfiguration;
                // Stays null; each VerticalHolesElementVM below is given this null filter.
                TypesFilter saveTypesFilter = null;
                // Stored so that PropertyChanged can refresh controls when no multi-config
                // controller is set.
                _refreshControls = refreshControls;

                _formWindow = mainWindow;
                _doc = doc;

                //Init tree
                treeInfo = new TreeNodesInfoVM(
                    GLOBAL_STATE.FRAME_HOST_TYPE,
                    mt);

                // Tabs are added below in a fixed order: horizontal details, vertical holes, stud
                // details, additional details.
                treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();

                //Additional details on horisontal
                DetailsOnPlateManager = new DetailsOnPlateVmManager();
 
                // The first tab binds to the base configuration object and uses the plain caption.
                // The next four bind to AdditionalTabs[0] to [3] and get Roman suffixes II to V,
                // which gives five tabs.
                DetailsOnPlateManager.Add(new VerticalHolesElementVM(detailConfiguration.DetailsOnPlates, ct, true, false, Localization.GetString("globalCaptionDetails"), saveTypesFilter));
 	  	    
                // AdditionalTabs must hold at least four entries. A shorter array throws
                // IndexOutOfRangeException, which the outer catch swallows, so this tab and all
                // later tabs are not created.
                DetailsOnPlateManager.Add(new VerticalHolesElementVM(detailConfiguration.DetailsOnPlates.AdditionalTabs[0], ct, true, false, Localization.GetString("globalCaptionDetails") + " II", saveTypesFilter));
 	  	    
                DetailsOnPlateManager.Add(new VerticalHolesElementVM(detailConfiguration.DetailsOnPlates.AdditionalTabs[1], ct, true, false, Localization.GetString("globalCaptionDetails") + " III", saveTypesFilter));
 	  	    
                DetailsOnPlateManager.Add(new VerticalHolesElementVM(detailConfiguration.DetailsOnPlates.AdditionalTabs[2], ct, true, false, Localization.GetString("globalCaptionDetails") + " IV", saveTypesFilter));
 	  	    
                DetailsOnPlateManager.Add(new VerticalHolesElementVM(detailConfiguration.DetailsOnPlates.AdditionalTabs[3], ct, true, false, Localization.GetString("globalCaptionDetails") + " V", saveTypesFilter));

                // Called once, after all five view models are added, so the rule parameters are
                // created for the whole set; the empty string and ct are passed for every set.
                DetailsOnPlateManager.CreateRuleParameters(doc, "", globalDetails, ct);

                // The manager's view models are copied into a new observable collection for the
                // tab. The tab starts with Visibility.Collapsed, and its name and image come from
                // treeInfo.DetailsOnHorElements.
                var holesOnHorizontalRuleTab = new NameIRuleParameterProviderExtended(
                    treeInfo.DetailsOnHorElements.DisplayName,
                    new ObservableCollectionEx<IRuleParameterExtendedProvider>(DetailsOnPlateManager.ViewModels),
                    "DetailsOnHorElements",
                    Visibility.Collapsed)
                {
                    ImageResourceName = treeInfo.DetailsOnHorElements.ResourceImage
                };

                // Added before the holes tab, so it comes first in treeTabs.
                treeTabs.Add(holesOnHorizontalRuleTab);

                HolesOnPlateManager = new DetailsOnPlateVmManager();
 
                // Same five-tab layout as the horizontal details, but the first two flags are
                // (false, false) instead of (true, false). The base object is HolesOnPlates and
                // the caption comes from "tabVerticalHoles".
                HolesOnPlateManager.Add(new VerticalHolesElementVM(detailConfiguration.HolesOnPlates, ct, false, false, Localization.GetString("tabVerticalHoles"), saveTypesFilter));
 	  	    
                HolesOnPlateManager.Add(new VerticalHolesElementVM(detailConfiguration.HolesOnPlates.AdditionalTabs[0], ct, false, false, Localization.GetString("tabVerticalHoles") + " II", saveTypesFilter));
 	  	    
                HolesOnPlateManager.Add(new VerticalHolesElementVM(detailConfiguration.HolesOnPlates.AdditionalTabs[1], ct, false, false, Localization.GetString("tabVerticalHoles") + " III", saveTypesFilter));
 	  	    
                HolesOnPlateManager.Add(new VerticalHolesElementVM(detailConfiguration.HolesOnPlates.AdditionalTabs[2], ct, false, false, Localization.GetString("tabVerticalHoles") + " IV", saveTypesFilter));
 	  	    
                HolesOnPlateManager.Add(new VerticalHolesElementVM(detailConfiguration.HolesOnPlates.AdditionalTabs[3], ct, false, false, Localization.GetString("tabVerticalHoles") + " V", saveTypesFilter));

                // Builds the rule parameters for the five hole view models, again only after all
                // of them are added.
                HolesOnPlateManager.CreateRuleParameters(doc, "", globalDetails, ct);

                var holesOnVerticalRuleTab = new NameIRuleParameterProviderExtended(
                    treeInfo.VertHolesElements.DisplayName,
                    new ObservableCollectionEx<IRuleParameterExtendedProvider>(HolesOnPlateManager.ViewModels),
                    "VerHoleElements",
                    Visibility.Collapsed)
                {
                    ImageResourceName = treeInfo.VertHolesElements.ResourceImage
                };
                // Second tab in treeTabs; its display name and image come from
                // treeInfo.VertHolesElements.
                treeTabs.Add(holesOnVerticalRuleTab);

                //Additional details on stud
                DetailsOnStudManager = new DetailOnStudVmManager();

                // Stud details use the flag pair (true, true), unlike both plate managers.
                DetailsOnStudManager.Add(new VerticalHolesElementVM(detailConfiguration.DetailsOnStud, ct, true, true, Localization.GetString("globalCaptionDetails"),saveTypesFilter));

                DetailsOnStudManager.Add(new VerticalHolesElementVM(detailConfiguration.DetailsOnStud.AdditionalTabs[0], ct, true, true, Localization.GetString("globalCaptionDetails") + " II",saveTypesFilter));

                DetailsOnStudManager.Add(new VerticalHolesElementVM(detailConfiguration.DetailsOnStud.AdditionalTabs[1], ct, true, true, Localization.GetString("globalCaptionDetails") + " III",saveTypesFilter));

                DetailsOnStudManager.Add(new VerticalHolesElementVM(detailConfiguration.DetailsOnStud.AdditionalTabs[2], ct, true, true, Localization.GetString("globalCaptionDetails") + " IV",saveTypesFilter));

                DetailsOnStudManager.Add(new VerticalHolesElementVM(detailConfiguration.DetailsOnStud.AdditionalTabs[3], ct, true, true, Localization.GetString("globalCaptionDetails") + " V",saveTypesFilter));

                // Builds the rule parameters for the five stud view models after all of them are
                // added.
                DetailsOnStudManager.CreateRuleParameters(doc, "", globalDetails, ct);

                var detailsOnStudRuleTab = new NameIRuleParameterProviderExtended(
                    treeInfo.DetailsOnStud.DisplayName,
                    new ObservableCollectionEx<IRuleParameterExtendedProvider>(DetailsOnStudManager.ViewModels),
                    "DetailsOnStud",
                    Visibility.Collapsed)
                {
                    ImageResourceName = treeInfo.DetailsOnStud.ResourceImage
                };
                // Third tab in treeTabs; its display name and image come from
                // treeInfo.DetailsOnStud.
                treeTabs.Add(detailsOnStudRuleTab);

                //AdditionalDetails
                AdditionalDetailsManager = new AdditionalDetailVmManager();

                // The localized caption is fetched once and used both as the base of each sub-tab
                // caption and as the display name of the whole tab.
                var s = Localization.GetString("globalCaptionAdditionalDetailsTab");
                // Unlike the other managers, the base AdditionalDetails object gets no view model.
                // Only AdditionalTabs[0] to [5] are used, so at least six entries are needed, and
                // the suffixes run from none up to VI.
                AdditionalDetailsManager.Add(new AdditionalDetailsVM(detailConfiguration.AdditionalDetails.AdditionalTabs[0], s));
 	  	    
                AdditionalDetailsManager.Add(new AdditionalDetailsVM(detailConfiguration.AdditionalDetails.AdditionalTabs[1], s + " II"));
 	  	    
                AdditionalDetailsManager.Add(new AdditionalDetailsVM(detailConfiguration.AdditionalDetails.AdditionalTabs[2], s + " III"));
 	  	    
                AdditionalDetailsManager.Add(new AdditionalDetailsVM(detailConfiguration.AdditionalDetails.AdditionalTabs[3], s + " IV"));
 	  	    
                AdditionalDetailsManager.Add(new AdditionalDetailsVM(detailConfiguration.AdditionalDetails.AdditionalTabs[4], s + " V"));
 	  	    
                AdditionalDetailsManager.Add(new AdditionalDetailsVM(detailConfiguration.AdditionalDetails.AdditionalTabs[5], s + " VI"));

                // Builds the rule parameters for the six additional-detail view models after all
                // of them are added.
                AdditionalDetailsManager.CreateRuleParameters(doc, "", globalDetails, ct);

                // The tab name is the localized caption s, while the key "DetailsOnStud" and the
                // image are the same as the stud tab.
                var additionalDetailsRuleTab = new NameIRuleParameterProviderExtended(
                    s,
                    new ObservableCollectionEx<IRuleParameterExtendedProvider>(AdditionalDetailsManager.ViewModels),
                    "DetailsOnStud",
                    Visibility.Collapsed)
                {
                    ImageResourceName = treeInfo.DetailsOnStud.ResourceImage
                };
                // Fourth and last tab in treeTabs.
                treeTabs.Add(additionalDetailsRuleTab);

                // Runs only when every earlier step has succeeded, and gets the full set of four
                // tabs together with the material type mt.
                TreeInfo.SetTabNames(TreeTabs, mt);
            }
            catch
            {
                // ignored
            }
        }


        /// <summary>
        /// Has the PropertyChangedEventHandler signature. Only senders of type
        /// RuleParameterExtended are handled; other senders are ignored, and any exception from the
        /// handling is swallowed.
        /// </summary>
        public void PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // The pattern match both checks the type and gives the typed variable passed to
                // the private overload.
                if (sender is RuleParameterExtended rp)
                {
                    PropertyChanged(rp);
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Dispatches on the parameter name. Three names get their own handling. Every other name
        /// is copied to the other configurations only while "useForAll_Rule" is on.
        /// </summary>
        private void PropertyChanged(RuleParameterExtended rp)
        {
            // Turning the option on calls CopyValuesSetReadOnly(true, false, true); turning it off
            // passes false for all three arguments.
            if (rp.Name == "useForAll_Rule")
            {
                if (rp.GetValueBoolean())
                {
                    CopyValuesSetReadOnly(true, false, true);
                }
                else
                {
                    CopyValuesSetReadOnly(false, false, false);
                }
            }
            else if (rp.Name == "ruleConfigurationType")
            {
                try
                {
                    // If the value does not parse as a ConfigurationType, Enum.Parse throws and
                    // the outer catch ends the handling with no refresh.
                    var ct = (ConfigurationType)Enum.Parse(
                        typeof(ConfigurationType), rp.GetValueString());

                    try
                    {
                        // Stays Undefined if the common material parameter is missing or its value
                        // does not parse. The configuration refresh still happens with that
                        // default.
                        var sm = StructuralMaterialType.Undefined;
                        try
                        {
                            // First throws InvalidOperationException when no parameter has this
                            // name; the inner catch keeps the Undefined default.
                            sm = (StructuralMaterialType)Enum.Parse(
                                typeof(StructuralMaterialType),
                                CommonSettingsVm.RuleParameters.First(x => x.Name == "CommonTypeInfoBaseruleMaterial").GetValueString());
                        }
                        catch (Exception exception)
                        {
                        }

                        // The multi-config controller takes priority; the constructor's delegate
                        // is used only when the controller is null.
                        if (FormMultiConfigController != null)
                        {
                            FormMultiConfigController.RefreshControls(ct, sm);
                        }
                        else
                        {
                            // The null-conditional call means nothing is refreshed when neither a
                            // controller nor a delegate is set.
                            _refreshControls?.Invoke(ct, sm);
                        }
                    }
                    catch 
                    {
                        // ignored
                    }
                }
                catch 
                {
                    // ignored
                }
            }
            else if (rp.Name == "CommonTypeInfoBaseruleDepthByCore")
            {
                // Defaults to false, so a missing or unreadable "useForAll_Rule" parameter still
                // lets the depth change go through, without the copy-to-all flag.
                bool isCopyAll = false;
                try
                {
                    isCopyAll = CommonSettingsVm.RuleParameters.First(x => x.Name == "useForAll_Rule").GetValueBoolean();
                }
                catch 
                {
                    // ignored
                }
                // The first two arguments are always true here, and the third follows the "use for
                // all" setting. With that setting on, the call is CopyValuesSetReadOnly(true,
                // true, true).
                CopyValuesSetReadOnly(true, true, isCopyAll);
            }
            else if (rp.Name == "CommonTypeInfoBaseruleMaterial")
            {
                try
                {
                    // A value that does not parse as a StructuralMaterialType ends the handling
                    // here: nothing is copied or refreshed.
                    var mat = (StructuralMaterialType)Enum.Parse(
                        typeof(StructuralMaterialType), rp.GetValueString());

                    try
                    {
                        // Runs before the refresh, using the key "ruleMaterial", which is the
                        // parameter name without its "CommonTypeInfoBase" prefix.
                        CopyValuesSetChanged("ruleMaterial");

                        if (FormMultiConfigController != null)
                        {
                            // Passes ConfigurationType.NONE, so only the material is given as a
                            // new value to the refresh.
                            FormMultiConfigController.RefreshControls(ConfigurationType.NONE,
                                mat);
                        }
                        else if (_refreshControls != null)
                        {
                            _refreshControls(ConfigurationType.NONE,
                                mat);
                        }
                    }
                    catch (Exception exception)
                    {

                    }

                    // Kept in its own try block so that CC is still refreshed when the copy or the
                    // first refresh throws.
                    try
                    {
                        if (CC != null)
                        {
                            CC.RefreshControls(mat);
                        }
                    }

                    catch (Exception exception)
                    {

                    }

                }
                catch (Exception exception)
                {
                }

            }
            else
            {
                try
                {
                    // First throws when no "useForAll_Rule" parameter exists; the catch below then
                    // skips the copy.
                    var isCopyAll = CommonSettingsVm.RuleParameters.First(x => x.Name == "useForAll_Rule").GetValueBoolean();
                    if (isCopyAll)
                    {
                        // Removes the common prefix to get the key used by the other
                        // configurations. For example, "CommonTypeInfoBaseruleWidth" gives
                        // "ruleWidth". A name without the prefix is used unchanged.
                        var key = rp.Name.Replace("CommonTypeInfoBase", "");
                        // Names containing this group marker do not follow the prefix rule and all
                        // map to the single key "ruleBeamType".
                        if (rp.Name.Contains("GroupHorizontalCommonTyperuleBeamType"))
                        {
                            key = "ruleBeamType";
                        }
                        // Called only while "use for all" is on; with it off, an edit stays in the
                        // configuration where it was made.
                        CopyValuesSetChanged(key);
                    }
                }
                catch
                {
                }
            }
        }

  

        #endregion
    }
}
