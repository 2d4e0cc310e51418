/*
 * Builds the settings window's tree of nodes and tabs and keeps each tab's image in step with one
 * shared settings object. The constructor subscribes SettingsChangeed to change events on that
 * object and on many of its nested settings. TestInit then creates seven nodes, gives every tab
 * the same settings as Data and runs a first refresh. SettingsChangeed finds a public
 * RefreshTabImages method on each tab by reflection and calls it with the settings, and tabs
 * without that method are passed over. The tab providers defined here build their image names from
 * the selected priority and from the note positioning flags.
 */
using MideLia.CommonControls.UI.TreeConfiguration.Classes;
using MideLia.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority;
using MideLia.Revit.WPFStyles.ObservableCollections;
using System.ComponentModel;
using System.Reflection;

namespace MideLia.Revit.FramingExtensions4D.Forms
{
    public class SmartAssembliesTreeWindowVM: TreeWindowVM
    {
        private WPF_DOC_HACk _RDOC;

        public WPF_DOC_HACk RDOC
        {
            get { return _RDOC; }
            set { _RDOC = value; }
        }

        /// <summary>
        /// Handlers are attached in the constructor to the object passed there; assigning SAS later
        /// does not move them, though each refresh reads SAS as it is at that moment.
        /// </summary>
        public SmartAssembliesSettingsVM SAS
        {
            get { return _sas; }
            set { _sas = value; }
        }

        /// <summary>
        /// The new instance made here is replaced in the constructor before anything reads it.
        /// </summary>
        private SmartAssembliesSettingsVM _sas = new SmartAssembliesSettingsVM();

        public SmartAssembliesTreeWindowVM(SmartAssembliesSettingsVM sas)
        {
            _sas = sas;

            _sas.PropertyChanged += new PropertyChangedEventHandler(SettingsChangeed);


            // Only this subscription is wrapped: if reaching Priorities throws, the error is
            // swallowed and the remaining subscriptions still run, while a failure in any later
            // line would escape the constructor.
            try
            {
                _sas.MainElementPriorities.Priorities.ItemPropertyChanged +=
                          new PropertyChangedEventHandler(SettingsChangeed);
            }
            catch
            { }

            // Changes to the main element visibility settings go to that object's own
            // SettingsChangeed handler, not to this view model's, so these lines do not route them
            // into a tab image refresh.
            _sas.VisibilityMainElement.PropertyChanged += new PropertyChangedEventHandler(_sas.VisibilityMainElement.SettingsChangeed);

            _sas.VisibilityMainElement.PropertyChanged += new PropertyChangedEventHandler(_sas.VisibilityMainElement.SettingsChangeed);



            // From here on, each nested settings object reports its property changes to this view
            // model, so any of them triggers a refresh of all tab images.
            _sas.VisibilitySteelDetails.PropertyChanged += new PropertyChangedEventHandler(SettingsChangeed);
            _sas.VisibilityConcreteDetails.PropertyChanged += new PropertyChangedEventHandler(SettingsChangeed);

            _sas.MainElementSplitOnEquality.PropertyChanged += new PropertyChangedEventHandler(SettingsChangeed);
            _sas.HostedSteelSplitOnEquality.PropertyChanged += new PropertyChangedEventHandler(SettingsChangeed);
            _sas.HostedConcreteSplitOnEquality.PropertyChanged += new PropertyChangedEventHandler(SettingsChangeed);
            _sas.RebarsSplitOnEquality.PropertyChanged += new PropertyChangedEventHandler(SettingsChangeed);

            _sas.RebarSettings.ParallelToViewPlane.PropertyChanged += new PropertyChangedEventHandler(SettingsChangeed);
            _sas.RebarSettings.PerpendicularToViewPlane.PropertyChanged += new PropertyChangedEventHandler(SettingsChangeed);
            _sas.RebarSettings.ParallelBarSetsInView.PropertyChanged += new PropertyChangedEventHandler(SettingsChangeed);
            _sas.RebarSettings.SingleBarInView.PropertyChanged += new PropertyChangedEventHandler(SettingsChangeed);
            _sas.RebarSettings.CommonDimensioningInView.PropertyChanged += new PropertyChangedEventHandler(SettingsChangeed);

            // ForEach walks only the items present now, so priority items added to the list later
            // are not subscribed.
            _sas.DimesnionPrioritys.Priority.ForEach(x => x.PropertyChanged += new PropertyChangedEventHandler(SettingsChangeed));

            _sas.DimesnionPrioritys.NotePositioningSettings.PropertyChanged += new PropertyChangedEventHandler(SettingsChangeed);

            // TestInit runs after all subscriptions are in place and ends by refreshing the images
            // once itself.
            TestInit();

        }

        /// <summary>
        /// Creates every tab provider, groups the providers into nodes and adds the nodes to
        /// TreeNodes in this order: main element geometry, hosted metal details, hosted concrete
        /// details, smart dimensions, rebar, dimensioning priority and note positioning.
        /// </summary>
        private void TestInit()
        {
             

            CommonDimensioningInViewTabProvider CDIVTB = new CommonDimensioningInViewTabProvider();
            DimensioningRulesTabProvider DRTB = new DimensioningRulesTabProvider();


            NonStandartCutsTabProvider NSCTB = new NonStandartCutsTabProvider();
             
            StandartCutsTabProvider SCTB = new StandartCutsTabProvider();
             
            OpeningsTabProvider OPTB = new OpeningsTabProvider();
            MeSlitOnEqualityTabProvider MNEQTB = new MeSlitOnEqualityTabProvider(); //конец ME

            

            HdCommonDimensioningInViewTabProvider HdCDIVTB = new HdCommonDimensioningInViewTabProvider();
            HdDimensioningRulesTabProvider HdDRTB = new HdDimensioningRulesTabProvider();
            HdSlitOnEqualityTabProvider HdNEQTB = new HdSlitOnEqualityTabProvider();
             

            HmCommonDimensioningInViewTabProvider HmCDIVTB = new HmCommonDimensioningInViewTabProvider();
            HmDimensioningRulesTabProvider HmDRTB = new HmDimensioningRulesTabProvider();
            HmSlitOnEqualityTabProvider HmNEQTB = new HmSlitOnEqualityTabProvider();



            SmartDimensioningTabProvider SDTB = new SmartDimensioningTabProvider();

            string meName = "Main Element Geometry";
            // The main element node gets six tabs, listed in this order and ending with the
            // split-on-equality tab.
            var meTp = new ObservableCollectionEx<ITreeViewTabProvider>() {CDIVTB,DRTB,NSCTB, SCTB,  OPTB,  MNEQTB};
            TreeViewNodeProvider meP = new TreeViewNodeProvider(meName, meTp, "MainElementGeometry")
            {
                ImageResourceName = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\SM\Tree\MainGeometry.png"
            };


            string hdName = "Hosted Metal Details";
            var hdTp = new ObservableCollectionEx<ITreeViewTabProvider>() { HdCDIVTB, HdDRTB,  HdNEQTB, };
            TreeViewNodeProvider hdP = new TreeViewNodeProvider(hdName, hdTp, "HostedNestedDetails")
            {
                ImageResourceName = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\SM\Tree\HostedDetails.png"
            };

            string hmName = "Hosted Concrete Details";
            var hmTp = new ObservableCollectionEx<ITreeViewTabProvider>() { HmCDIVTB, HmDRTB,  HmNEQTB,  };
            TreeViewNodeProvider hmP = new TreeViewNodeProvider(hmName, hmTp, "HostedNestedMasses")
            {
                ImageResourceName = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\SM\Tree\HostedMasses.png"
            };

            
            string sdName = "Smart Dimensions";
            var sdTp = new ObservableCollectionEx<ITreeViewTabProvider>() { SDTB, };
            TreeViewNodeProvider sdP = new TreeViewNodeProvider(sdName, sdTp, "SmartDimensions")
            {
                ImageResourceName = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\SM\Tree\SmartDimensions.png"
            };

            TreeNodes.Add(meP);
            TreeNodes.Add(hdP);
            TreeNodes.Add(hmP);
            TreeNodes.Add(sdP);

            

            //Rebars

            RebarParallelAndPerpendicularTabProvider RBPPTP =
                new RebarParallelAndPerpendicularTabProvider();


            RebarDimRulesTabProvider RBVRTP =
                new RebarDimRulesTabProvider();

            RebarSplitOnEqualityTabProvider RBEqualTP = new RebarSplitOnEqualityTabProvider();



            RebarParallelBarSetsInViewTabProvider RBPBISVTP =
                new RebarParallelBarSetsInViewTabProvider();


            RebarSingleBarInViewTabProvider RBSBIVTP =
                new RebarSingleBarInViewTabProvider();


            string rbName = "Rebar Bars";
            // The split-on-equality tab is created third but listed last here.
            var rbTp = new ObservableCollectionEx<ITreeViewTabProvider>() { RBPPTP,RBVRTP,RBPBISVTP,RBSBIVTP,RBEqualTP   };
            TreeViewNodeProvider rbP = new TreeViewNodeProvider(rbName, rbTp, "Rebar")
            {
                ImageResourceName = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\SM\Tree\Rebars.png"
            };

            TreeNodes.Add(rbP);

            DimensionPriorityTabProvider DPTP = new DimensionPriorityTabProvider();


            string dpName = "Dimensioning Priority & Notes";
            var dpTp = new ObservableCollectionEx<ITreeViewTabProvider>() { DPTP,
                                                                            };
            TreeViewNodeProvider dpP = new TreeViewNodeProvider(dpName, dpTp, "DimPriority")
            {
                ImageResourceName = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\SM\Tree\DimensioningPriority.png"
            };

            TreeNodes.Add(dpP);

            NotePositioningTabProvider NPTP = new NotePositioningTabProvider();

            string npName = "Note Positioning";
            var npTp = new ObservableCollectionEx<ITreeViewTabProvider>() { NPTP,
                                                                            };
            TreeViewNodeProvider npP = new TreeViewNodeProvider(npName, npTp, "DimPriority")
            {
                ImageResourceName = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\SM\Tree\NotePositioning.png"
            };

            TreeNodes.Add(npP);

            // Every tab edits the settings the window shows; its template binds to them.
            foreach (TreeViewNodeProvider node in TreeNodes)
            {
                // Data is assigned only after all seven nodes are added, so every tab receives the
                // same instance, including tabs without a RefreshTabImages method.
                foreach (ITreeViewTabProvider tab in node.TabsProvider)
                {
                    tab.Data = _sas;
                }
            }

            // Runs an initial refresh with null arguments, which the handler ignores, so tab
            // images match the current settings before any change event fires.
            SettingsChangeed(null, null);

        }

        /// <summary>
        /// Handles every subscribed change event; sender and arguments are not read, so any change,
        /// whatever its source, refreshes every tab of every node.
        /// </summary>
        public void SettingsChangeed(object sender, PropertyChangedEventArgs e)
        {
            try
            {

                foreach (TreeViewNodeProvider tvp in TreeNodes)
                {
                    foreach (ITreeViewTabProvider tabp in tvp.TabsProvider)
                    {
                        // Each tab has its own try, so a tab whose refresh throws does not stop
                        // the tabs after it; the outer try covers failures while walking the
                        // collections.
                        try
                        {
                            // GetMethod looks up a public method by name on the tab's runtime
                            // type. A tab lacking one yields null and the ?. skips it. An
                            // overloaded name, or a parameter that cannot take the settings
                            // object, throws and is caught by the surrounding try.
                            var meth = tabp.GetType().GetMethod("RefreshTabImages");

                            meth?.Invoke(tabp, new object[] { SAS });

                        }
                        catch { }

                    }
                }

                
               
            }
            catch
            { }
        }
        
    }


    /// <summary>
    /// Tab for dimensioning priority. Unlike the other tabs it fixes the inner image in the
    /// constructor, and its refresh replaces the outer side image instead.
    /// </summary>
    public class DimensionPriorityTabProvider : TreeViewTabProviderBase
    {
        public DimensionPriorityTabProvider() 
        {
            TAG = "DimensioningPriority";
            DisplayName = "Dimensioning Priority and Notes";


            TabOutterImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\SM\TabSide\DimensionPrioritySide.png";
            TabInnerImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\SM\Tabs\DimensioningPriority.png";
        }

        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
             


            try
            {
                string TabName = "DimensionPrioritySide";

                // If the lookup throws, TabName keeps its base value and the outer image is still
                // set, to DimensionPrioritySide.png.
                try
                {
                    // Find returns the first item marked selected. With none selected the suffix
                    // is skipped and the side image becomes DimensionPrioritySide.png, the same
                    // file the constructor sets.
                    var te = settings.DimesnionPrioritys.Priority.Find(x => x.IsSelected);

                    if (te != null)
                    {
                        // HostedElements and HostedSteelElements share the HE suffix. A selected
                        // Rebar item gives DimensionPrioritySideRB.png, and a value with no case
                        // keeps the base name.
                        switch (te.Item)
                        {
                            case DimensionableItemType.HostedElements:
                                TabName += "HE";
                                break;
                            case DimensionableItemType.HostedMasses:
                                TabName += "WS";
                                break;
                            case DimensionableItemType.HostedSteelElements:
                                TabName += "HE";
                                break;
                            case DimensionableItemType.Openings:
                                TabName += "OO";
                                break;

                            case DimensionableItemType.ClosedLoopHoles:
                                TabName += "HH";
                                break;

                            case DimensionableItemType.CutHole:
                                TabName += "PC";
                                break;
                            case DimensionableItemType.Rebar:
                                TabName += "RB";
                                break;
                                
                            case DimensionableItemType.TotalDimenison:
                                TabName += "TD";
                                break;

                            case DimensionableItemType.CutOpeningByDepth:
                                TabName += "SC";
                                break;

                            case DimensionableItemType.CutOpeningNonStandart:
                                TabName += "NC";
                                break;

                        }

                         
                    }
                }
                catch
                { }


                 

                TabOutterImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\SM\TabSide\" +
                    TabName + ".png";
            }
            catch
            { }
        }
    }

    /// <summary>
    /// Tab for note positioning whose inner image name records which underline sides are turned on
    /// and whether corners are joined.
    /// </summary>
    public class NotePositioningTabProvider : TreeViewTabProviderBase
    {
        public NotePositioningTabProvider()
        {
            TAG = "NotesPositioning";
            DisplayName = "Note Positioning";


            TabOutterImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\SM\TabSide\NotePositioningSide.png";
        }

        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            try
            {

                string TabName = "NotePositioning";

                // Side flags count only while underlines are on; with underlines off, the T, B, L
                // and R letters are never added, whatever the side flags hold.
                if(settings.DimesnionPrioritys.NotePositioningSettings.PutNoteUnderlines)
                {



                    if(settings.DimesnionPrioritys.NotePositioningSettings.NoteUnderlineTop)
                    {
                        TabName += "T"; 
                    }

                    if (settings.DimesnionPrioritys.NotePositioningSettings.NoteUnderlineBottom)
                    {
                        TabName += "B";
                    }

                    if (settings.DimesnionPrioritys.NotePositioningSettings.NoteUnderlineLeft)
                    {
                        TabName += "L";
                    }

                    if (settings.DimesnionPrioritys.NotePositioningSettings.NoteUnderlineRight)
                    {
                        TabName += "R";
                    }
                }

                // C is checked independently and always comes last. Underlines on with top and
                // left set plus joined corners gives NotePositioningTLC.png, and underlines off
                // with joined corners gives NotePositioningC.png.
                if(settings.DimesnionPrioritys.NotePositioningSettings.JoinDimensionCorners)
                {
                    TabName += "C";
                }

                TabName += ".png";


                TabInnerImage = @"..\Resources\Images\SM\Tabs\" + TabName;
            }
            catch
            { }
        }
    }
    /// <summary>
    /// Holds two private string fields with the defaults Main and InView and exposes no members.
    /// </summary>
    public class OpeningsSettings
    {

        string CurrentNode = "Main";
        string CurrentTab = "InView";


    }
}
