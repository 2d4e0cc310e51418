/*
 * Builds the navigation tree for a marking-configuration window. Each element category switched on
 * in MarkingConfigUISettings becomes one TreeViewNodeProvider holding a list of tab providers, and
 * is appended to the inherited TreeNodes in a fixed order. Every tab and node in a category is
 * bound to the matching rules object of one shared MarkingConfigVM. The filtering view models are
 * first loaded from the persisted filter rules and then stored on that same config object.
 * Whenever the config object raises PropertyChanged, every tab is asked through reflection to
 * redraw its images, and this also runs once after the tree is built.
 */
using MideLia.CommonControls.UI.TreeConfiguration.Classes;
using MideLia.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using MideLia.Common.Filtering.Model;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc;
using Autodesk.Revit.DB;
using System.ComponentModel;
using MideLia.Revit.WPFStyles.ObservableCollections;
using Ac.Mui;
using Localization = Ac.Mui.Localization;
using System.Windows;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.CommonControls.Filtering.Implementations.Persistance;

namespace MideLia.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    public class MarkingConfigTreeWindowVM : TreeWindowVM
    {
		Forms.WPF_DOC_HACk _RDOC;

        /// <summary>
        /// Plain pass-through property with no change notification; InitTabs and SettingsChangeed
        /// do not read it.
        /// </summary>
        public Forms.WPF_DOC_HACk RDOC
        {
            get { return _RDOC; }
            set { _RDOC = value; }

        }

        /// <summary>
        /// The default instance from this initializer is replaced by the constructor's argument
        /// before anything uses it.
        /// </summary>
        private MarkingConfigVM _sas = new MarkingConfigVM();
        /// <summary>
        /// Assigning a new object here does not move the PropertyChanged subscription made in the
        /// constructor. Refreshes stay triggered by the original object, but they pass whatever SAS
        /// holds at that moment.
        /// </summary>
        public MarkingConfigVM SAS
        {
            get
            {
                return _sas;
            }
            set
            {
                _sas = value;
            }
        }

        /// <summary>
        /// Subscribes before building the tree, and InitTabs ends with a direct refresh, so tab
        /// images reflect the initial state without waiting for a property change. A null sas
        /// throws at the subscription.
        /// </summary>
        public MarkingConfigTreeWindowVM(
            MarkingConfigVM sas,
            MarkingConfigUISettings settings,
            FilteringBy3ViewModel<Element, Parameter, object> filteringVM,
            FilteringBy3ViewModel<Element, Parameter, object> filteringDetailsVM)
        {
            _sas = sas;
            // Any property change on the config object, whatever its name, refreshes the images of
            // every tab.
            _sas.PropertyChanged += new PropertyChangedEventHandler(SettingsChangeed);

            InitTabs(settings, filteringVM, filteringDetailsVM);
        }

        /// <summary>
        /// Pack URI prefix for tree icons inside this assembly; a node appends only the file name,
        /// for example TreeImagesBasePath + "Plate.png".
        /// </summary>
        private string TreeImagesBasePath
            => "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tree\\";

        /// <summary>
        /// The node order is fixed: plates, studs, CLT panels, element filtering, wooden details,
        /// then wooden-details filtering. A node whose flag is false is simply absent, and the
        /// later nodes move up.
        /// </summary>
        private void InitTabs(
            MarkingConfigUISettings settings, 
            FilteringBy3ViewModel<Element, Parameter, object> filteringVM,
            FilteringBy3ViewModel<Element, Parameter, object> filteringDetailsVM)
        {
            if (settings.AddPlatesMarkingNode)
            {
                var platesConfigTabs = new ObservableCollectionEx<ITreeViewTabProvider>();

                // The common-settings tab is optional, but when present it is always the first tab
                // of its node.
                if (settings.AddCommonSettingsTab)
                {
                    var tp = new PlatesMarkingConfigTabProvider(
                        "CommonPlatesMarkingConfigTab",
                        FramingLocalizationUtils.GetString("globalCaptionCommonMarkingConfiguration", "Common Settings"))
                    {
                        TabOutterImageVisible = false,
                        GroupBoxDisplayName = null,
                        Data = _sas.PlatesMarkingRules
                    };

                    platesConfigTabs.Add(tp);
                }

                {
                    // The Mark tab is added unconditionally; the bare braces only scope the local
                    // tp.
                    var tp = new PlatesMarkingConfigTabProvider(
                    "MarkingConfigTab",
                        FramingLocalizationUtils.GetString("globalCaptionMarkingConfiguration", "Mark"))
                    {
                        TabOutterImageVisible = false,
                        GroupBoxDisplayName = null,
                        Data = _sas.PlatesMarkingRules
                    };

                    platesConfigTabs.Add(tp);
                }

                // Despite its name, this flag adds a tab inside each node rather than a separate
                // node. The tab uses a different provider type but edits the same plates rules.
                if (settings.AddModuleMarkingNode)
                {
                    var tp = new ModuleMarkingConfigTabProvider(
                        "ModuleMarkingConfigTab",
                        FramingLocalizationUtils.GetString("globalCaptionModuleMarkingConfiguration", "Module Mark"))
                    {
                        TabOutterImageVisible = false,
                        GroupBoxDisplayName = null,
                        Data = _sas.PlatesMarkingRules
                    };

                    platesConfigTabs.Add(tp);
                }

                // Only Visibility.Visible counts here; Hidden and Collapsed both leave the tab
                // out.
                if (settings.PrintElementPositionMarkingVisible == Visibility.Visible)
                {
                    var tp = new PlatesMarkingConfigTabProvider(
                        "PositionMarkingConfigTab",
                        FramingLocalizationUtils.GetString("globalCaptionPositionMarkingConfiguration", "Position Marking"))
                    {
                        TabOutterImageVisible = false,
                        GroupBoxDisplayName = null,
                        Data = _sas.PlatesMarkingRules
                    };

                    platesConfigTabs.Add(tp);
                }

                // ElementAnnotationTabVisible defaults to Collapsed, so this tab appears only when
                // the caller sets it to Visible.
                if (settings.ElementAnnotationTabVisible == Visibility.Visible)
                {
                    var tp = new PlatesMarkingConfigTabProvider(
                        "ElementAnnotationConfigTab",
                        FramingLocalizationUtils.GetString("labelAnnotation", "Annotation"))
                    {
                        TabOutterImageVisible = false,
                        GroupBoxDisplayName = null,
                        Data = _sas.PlatesMarkingRules
                    };

                    platesConfigTabs.Add(tp);
                }

                // The plates node carries the plates rules as its own Data as well as through its
                // tabs, and it receives the caller's settings for visibility decisions.
                var configurationTabProvider = new TreeViewNodeProvider(
                    Localization.GetString("globalCaptionPlatesAndRimJoists", "Plates/Rim Joists"),
                        platesConfigTabs,
                        "PlatesMarkingSettings")
                {
                    ImageResourceName = TreeImagesBasePath + "Plate.png",
                    Data = _sas.PlatesMarkingRules,
                    VisibilitySettings = settings
                };

                TreeNodes.Add(configurationTabProvider);
            }

            // Mirrors the plates node with the same optional tabs and conditions, but binds
            // everything to StudsMarkingRules.
            if (settings.AddStudsMarkingNode)
            {
                var studsConfigTabs = new ObservableCollectionEx<ITreeViewTabProvider>();

                if (settings.AddCommonSettingsTab)
                {
                    var tp = new StudsMarkingConfigTabProvider(
                        "CommonStudsMarkingConfigTab",
                        FramingLocalizationUtils.GetString("globalCaptionCommonMarkingConfiguration", "Common Settings"))
                    {
                        TabOutterImageVisible = false,
                        GroupBoxDisplayName = null,
                        Data = _sas.StudsMarkingRules
                    };

                    studsConfigTabs.Add(tp);
                }

                // As with plates, the Mark tab is always present regardless of the flags.
                var markConfigTab = new StudsMarkingConfigTabProvider(
                    "MarkingConfigTab",
                        FramingLocalizationUtils.GetString("globalCaptionMarkingConfiguration", "Mark"))
                {
                    TabOutterImageVisible = false,
                    GroupBoxDisplayName = null,
                    Data = _sas.StudsMarkingRules
                };
                
                studsConfigTabs.Add(markConfigTab);
                

                if (settings.AddModuleMarkingNode)
                {
                    var tp = new ModuleMarkingConfigTabProvider(
                        "ModuleMarkingConfigTab",
                        FramingLocalizationUtils.GetString("globalCaptionModuleMarkingConfiguration", "Module Mark"))
                    {
                        TabOutterImageVisible = false,
                        GroupBoxDisplayName = null,
                        Data = _sas.StudsMarkingRules
                    };

                    studsConfigTabs.Add(tp);
                }

                if (settings.PrintElementPositionMarkingVisible == Visibility.Visible)
                {
                    var tp = new StudsMarkingConfigTabProvider(
                        "PositionMarkingConfigTab",
                        FramingLocalizationUtils.GetString("globalCaptionPositionMarkingConfiguration", "Position Marking"))
                    {
                        TabOutterImageVisible = false,
                        GroupBoxDisplayName = null,
                        Data = _sas.StudsMarkingRules
                    };

                    studsConfigTabs.Add(tp);
                }

                if (settings.ElementAnnotationTabVisible == Visibility.Visible)
                {
                    // The annotation tab here is built with the plates provider type while its
                    // Data is the studs rules.
                    var tp = new PlatesMarkingConfigTabProvider(
                        "ElementAnnotationConfigTab",
                        FramingLocalizationUtils.GetString("labelAnnotation", "Annotation"))
                    {
                        TabOutterImageVisible = false,
                        GroupBoxDisplayName = null,
                        Data = _sas.StudsMarkingRules
                    };

                    studsConfigTabs.Add(tp);
                }

                // Unlike the plates node, no Data is set on this node; only its tabs carry
                // StudsMarkingRules.
                var configurationTabProvider = new TreeViewNodeProvider(
                        Localization.GetString("globalCaptionStudsAndJoists", "Studs/Joists"),
                          studsConfigTabs,
                          "StudsMarkingSettings")
                {
                    ImageResourceName = TreeImagesBasePath + "Stud.png",
                    VisibilitySettings = settings
                };

                TreeNodes.Add(configurationTabProvider);
            }
            
            // The CLT node only ever gets the common and Mark tabs; the module, position and
            // annotation settings are not consulted for it.
            if (settings.AddCltPanelsMarkingNode)
            {
                var cltConfigTabs = new ObservableCollectionEx<ITreeViewTabProvider>();

                if (settings.AddCommonSettingsTab)
                {
                    var tp = new CltPanelsMarkingConfigTabProvider(
                        "CommonMarkingConfigTab",
                        FramingLocalizationUtils.GetString("globalCaptionCommonMarkingConfiguration", "Common Settings"))
                    {
                        TabOutterImageVisible = false,
                        GroupBoxDisplayName = null,
                        Data = _sas.CltPanelsMarkingRules
                    };

                    cltConfigTabs.Add(tp);
                }

                var markConfigTab = new CltPanelsMarkingConfigTabProvider(
                    "MarkingConfigTab",
                        FramingLocalizationUtils.GetString("globalCaptionMarkingConfiguration", "Mark"))
                {
                    TabOutterImageVisible = false,
                    GroupBoxDisplayName = null,
                    Data = _sas.CltPanelsMarkingRules
                };
                
                cltConfigTabs.Add(markConfigTab);               

                var configurationTabProvider = new TreeViewNodeProvider(
                    Localization.GetString("globalCaptionCltPanels", "CLT Panels"),
                        cltConfigTabs,
                        "CltPanelsMarkingSettings")
                {
                    ImageResourceName = TreeImagesBasePath + "CltPanels.png",
                    VisibilitySettings = settings
                };

                TreeNodes.Add(configurationTabProvider);
            }           

            // Both conditions are required. With AddFiltersNode true but a null filteringVM, the
            // node is skipped silently and FilteringVM on the config object keeps its previous
            // value.
            if (settings.AddFiltersNode && filteringVM != null)
            {
                // Slots 0, 1 and 2 of the persisted filters map to Filter1, Filter2 and Filter3.
                // The ?. makes the argument null when FilterRules or Filters is null, but the
                // index itself is not guarded.
                PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(filteringVM.Filter1, _sas.FilterRules?.Filters?[0]);
                PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(filteringVM.Filter2, _sas.FilterRules?.Filters?[1]);
                PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(filteringVM.Filter3, _sas.FilterRules?.Filters?[2]);

                // Stored on the shared config object before the tab is built, so the tab's Data
                // and the config object reference the same filtering view model.
                _sas.FilteringVM = filteringVM;

                var filteringConfigTabs = new ObservableCollectionEx<ITreeViewTabProvider>();
                {
                    // The filtering tab reuses the studs tab provider type; what it shows is
                    // decided by its id and the filtering view model passed as Data.
                    var tp = new StudsMarkingConfigTabProvider(
                        "FilteringConfigTab",
                        FramingLocalizationUtils.GetString("globalCaptionElementFiltering", "Element Filtering"))
                    {
                        TabOutterImageVisible = false,
                        GroupBoxDisplayName = null,
                        Data = _sas.FilteringVM
                    };

                    filteringConfigTabs.Add(tp);
                }

                // The filtering node reuses the stud icon.
                var configurationTabProvider = new TreeViewNodeProvider(
                        Localization.GetString("globalCaptionElementFiltering", "Element Filtering"),
                          filteringConfigTabs,
                          "FilteringSettings")
                {
                    ImageResourceName = TreeImagesBasePath + "Stud.png",
                    Data = _sas.FilteringVM,
                    VisibilitySettings = settings
                };

                TreeNodes.Add(configurationTabProvider);
            }

            if (settings.AddDetailsNode)
            {
                var detailsConfigTabs = new ObservableCollectionEx<ITreeViewTabProvider>();

                // The details node gets its own settings object rather than the caller's. The
                // three position-marking visibilities are forced to Collapsed and only two
                // text-settings visibilities are copied. Every other Visibility property stays at
                // default(Visibility), which is Visible, and all Add flags return to their true
                // defaults.
                var tmpSettings = new MarkingConfigUISettings()
                {
                    PrintElementPositionMarkingVisible = Visibility.Collapsed,
                    MarkingTextSettingsVisible = settings.MarkingTextSettingsVisible,
                    PrintElementPositionGroupVisible = Visibility.Collapsed,
                    PositionElementMarkingTextSettingsVisible = settings.PositionElementMarkingTextSettingsVisible,
                    PrintElementPositionSideLayoutMarkingVisible = Visibility.Collapsed,
                };

                // The wooden-details node has only the common and Mark tabs, both bound to
                // WoodenDetailsMarkingRules.
                if (settings.AddCommonSettingsTab)
                {
                    var tp = new DetailsMarkingConfigTabProvider(
                        "CommonMarkingConfigTab",
                        FramingLocalizationUtils.GetString("globalCaptionCommonMarkingConfiguration", "Common Settings"))
                    {
                        TabOutterImageVisible = false,
                        GroupBoxDisplayName = null,
                        Data = _sas.WoodenDetailsMarkingRules
                    };
                    detailsConfigTabs.Add(tp);
                }

                {
                    var tp = new DetailsMarkingConfigTabProvider(
                        "MarkingConfigTab",
                        FramingLocalizationUtils.GetString("globalCaptionMarkingConfiguration", "Mark"))
                    {
                        TabOutterImageVisible = false,
                        GroupBoxDisplayName = null,
                        Data = _sas.WoodenDetailsMarkingRules
                    };
                    detailsConfigTabs.Add(tp);
                }

                // This node receives tmpSettings rather than settings, so its visibility rules
                // differ from the other nodes'.
                var configurationTabProvider = new TreeViewNodeProvider(
                    Localization.GetString("globalCaptionWoodenDetails", "Wooden Details"),
                      detailsConfigTabs,
                      "DetailsMarkingSettings")
                {
                    ImageResourceName = TreeImagesBasePath + "WoodDetails.png",
                    Data = _sas.WoodenDetailsMarkingRules,
                    VisibilitySettings = tmpSettings
                };

                TreeNodes.Add(configurationTabProvider);

                // The wooden-details filter node depends only on AddDetailsNode and a non-null
                // view model; AddFiltersNode is not checked for it. It is always placed directly
                // after the details node.
                if(filteringDetailsVM != null)
                {
                    // Same slot mapping as the element filter, but read from FilterDetailsRules.
                    PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(filteringDetailsVM.Filter1, _sas.FilterDetailsRules?.Filters?[0]);
                    PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(filteringDetailsVM.Filter2, _sas.FilterDetailsRules?.Filters?[1]);
                    PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(filteringDetailsVM.Filter3, _sas.FilterDetailsRules?.Filters?[2]);

                    _sas.FilteringDetailsVM = filteringDetailsVM;

                    var filteringConfigTabs = new ObservableCollectionEx<ITreeViewTabProvider>();
                    {
                        var tp = new StudsMarkingConfigTabProvider(
                            "FilteringConfigTab",
                            FramingLocalizationUtils.GetString("globalCaptionWoodenDetailsFiltering", "Wooden Details Filtering"))
                        {
                            TabOutterImageVisible = false,
                            GroupBoxDisplayName = null,
                            Data = _sas.FilteringDetailsVM
                        };

                        filteringConfigTabs.Add(tp);
                    }

                    // Unlike the details node above, this filter node gets the caller's settings,
                    // not tmpSettings.
                    var configurationTabProviderFilter = new TreeViewNodeProvider(
                        Localization.GetString("globalCaptionWoodenDetailsFiltering", "Wooden Details Filtering"),
                          filteringConfigTabs,
                          "FilteringDetailsSettings")
                    {
                        ImageResourceName = TreeImagesBasePath + "Stud.png",
                        Data = _sas.FilteringDetailsVM,
                        VisibilitySettings = settings
                    };

                    TreeNodes.Add(configurationTabProviderFilter);
                }
            }
            // Runs the image refresh once now that every node exists, since the subscription only
            // reacts to later changes.
            SettingsChangeed(null, null);
		}

		/// <summary>
		/// Both arguments are ignored, so it is safe to call with nulls as done at the end of
		/// InitTabs.
		/// </summary>
		public void SettingsChangeed(object sender, PropertyChangedEventArgs e)
		{
			try
			{
				// The foreach casts each entry to TreeViewNodeProvider. An entry of another type
				// throws, and the outer catch then ends the whole walk silently.
				foreach(TreeViewNodeProvider nodeTab in TreeNodes)
                {
					foreach(ITreeViewTabProvider nodeTabItem in nodeTab.TabsProvider)
                    {
						try
						{
							// The method is looked up by name on each tab's runtime type. If a tab
							// has no public RefreshTabImages, method is null and the Invoke
							// throws.
							var method = nodeTabItem.GetType().GetMethod("RefreshTabImages");
							// Any failure in one tab, whether from a missing method, a wrong
							// signature or an exception inside the refresh, is swallowed by the
							// inner catch, and the walk continues with the next tab.
							method.Invoke(nodeTabItem, new object[] { SAS });
						}
						catch
						{ }
					}
                }
			}
			catch { }
		}
	}

    /// <summary>
    /// Carries the flags that decide which nodes and tabs InitTabs builds, and is also handed to
    /// nodes as VisibilitySettings. All Add flags default to true, so a fresh instance builds every
    /// node. Every Visibility property without an initializer defaults to Visible, while the
    /// annotation tab defaults to Collapsed.
    /// </summary>
    public class MarkingConfigUISettings
    {
        public Visibility EnablePrintElementPositionMarkingVisible { get; set; }
        /// <summary>
        /// Read by InitTabs to decide on the position-marking tab in the plates and studs nodes,
        /// and forced to Collapsed in the details node's copy.
        /// </summary>
        public Visibility PrintElementPositionMarkingVisible { get; set; }
        public Visibility MarkingTextSettingsVisible { get; set; }
        public Visibility MarkingTextSizeVisible { get; set; }
        public Visibility MarkingTextPositionVisible { get; set; }
        public Visibility PositionElementMarkingTextSettingsVisible { get; set; }
        public Visibility PrintElementPositionSideLayoutMarkingVisible { get; set; }
        public Visibility PrintElementPositionGroupVisible { get; set; }
        public Visibility PrintElementPositionVisible { get; set; }
        public Visibility IncludeRotatedPrintElementPositionVisible { get; set; }
        public Visibility IncludeWithCutEndsPrintElementPositionVisible { get; set; }
        public bool AddCommonSettingsTab { get; set; } = true;
        public bool AddDetailsNode { get; set; } = true;
        public bool AddFiltersNode { get; set; } = true;
        public bool AddPlatesMarkingNode { get; set; } = true;
        public bool AddStudsMarkingNode { get; set; } = true;
        public bool AddCltPanelsMarkingNode { get; set; } = true;
        /// <summary>
        /// Controls a module-mark tab inside the plates and studs nodes rather than a node of its
        /// own.
        /// </summary>
        public bool AddModuleMarkingNode { get; set; } = true;
        public Visibility ElementAnnotationTabVisible { get; set; } = Visibility.Collapsed;
    }
}
