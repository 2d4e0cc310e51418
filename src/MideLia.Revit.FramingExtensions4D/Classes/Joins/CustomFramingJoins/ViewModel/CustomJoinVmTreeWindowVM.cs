/*
 * Builds the view model of the custom join settings window around one CustomJoinVm. The
 * constructor subscribes to its PropertyChanged, then creates one tree node with one tab, both
 * holding that configuration as Data. After the tabs are built and on every later property change,
 * SettingsChangeed asks each tab provider to redraw its images for the current configuration.
 */
using MideLia.CommonControls.UI.TreeConfiguration.Classes;
using MideLia.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using MideLia.Revit.FramingExtensions4D.Forms;
using MideLia.Revit.WPFStyles.ObservableCollections;
using System;
using System.ComponentModel;


namespace MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    public class CustomJoinVmTreeWindowVM : TreeWindowVM
    {
        public WPF_DOC_HACk RDOC { get; set; }


        public CustomJoinVm SAS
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

        CustomJoinVm _sas = new CustomJoinVm();
        public CustomJoinVmTreeWindowVM(CustomJoinVm sas)
        {
            _sas = sas;
            _sas.PropertyChanged += SettingsChangeed;
            InitTabs();
        }

        #region Tabs


        private String TreeImagesBasePath
        {
            get
            {
                return "PartConfiguration\\Resources\\Images\\Tree\\";
            }
        }


        private void InitTabs()
        {

            var sheathingProvider = new CustomJoinVmTabProvider()
            {
                Data = _sas,
            };


            string sheathingheary = "Custom Join";


            ObservableCollectionEx<ITreeViewTabProvider> sheathingTabProvider = new ObservableCollectionEx<ITreeViewTabProvider>() { sheathingProvider };
            TreeViewNodeProvider shetheavingNode = new TreeViewNodeProvider(sheathingheary, sheathingTabProvider, "CustomJoin") { Data = _sas };
            TreeNodes.Add(shetheavingNode);

            // Called once directly so the tab images match the configuration before any property
            // changes; the handler does not use sender or e, so nulls are fine.
            SettingsChangeed(null, null);
        }


        public void SettingsChangeed(Object sender, PropertyChangedEventArgs e)
        {
            try
            {
                foreach (var node in TreeNodes)
                {
                    foreach (var tp in node.TabsProvider)
                    {
                        try
                        {
                            var t = tp.GetType();
                            // Looked up by reflection, so any provider type can take part. For a
                            // type without a public RefreshTabImages, md is null and Invoke
                            // throws. The inner catch then skips only that provider, and the rest
                            // are still refreshed.
                            var md = t.GetMethod("RefreshTabImages");

                            md.Invoke(tp, new object[] { SAS });
                        }
                        catch
                        {

                        }
                    }
                }
            }
            catch
            {

            }
        }

        #endregion

    }
}
