/*
 * Wraps one NumberingSetupConfiguration for the tree window. The constructor builds a
 * NumberingSetupConfigurationVm with the document and an EventAggregator created for this instance
 * alone. InitTabs then adds a single Numbering Setup node holding three tabs. The node and all
 * three tabs get that same view model as Data, so they read and write one shared object.
 */
using MideLia.CommonControls.UI.TreeConfiguration.Classes;
using MideLia.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using MideLia.Revit.FramingExtensions4D.Classes.Mark.NumberingSetup.View.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.Mark.Numbering;
using MideLia.Revit.WPFStyles.ObservableCollections;
using Autodesk.Revit.DB;
using Prism.Events;


namespace MideLia.Revit.FramingExtensions4D.Classes.Mark.NumberingSetup.View
{
    public class NumberingSetupTreeWindowVm: TreeWindowVM
    {
        public NumberingSetupConfigurationVm SAS { get; set; }


        public NumberingSetupTreeWindowVm(NumberingSetupConfiguration sas, Document doc)
        {
            this.SAS = new NumberingSetupConfigurationVm(sas, doc, new EventAggregator());
            InitTabs();
        }

        private void InitTabs()
        {
            var numberSetupConfiguration = new NumberingSetupConfigurationTab
            {
                Data = this.SAS
            };
            var numberSetupFramingHostConfiguration = new NumberingSetupFrameHostConfigurationTab
            {
                Data = this.SAS
            };
            var numberSetupPartsConfiguration = new NumberingSetupPartsConfigurationTab
            {
                Data = this.SAS
            };

            var header = "Numbering Setup";
            // The order of this list (frame host, parts, then general) fixes each tab's position
            // under the node.
            var tabEx = new ObservableCollectionEx<ITreeViewTabProvider>
            {
                numberSetupFramingHostConfiguration,
                numberSetupPartsConfiguration,
                numberSetupConfiguration
            };
            var ncp = new TreeViewNodeProvider(header, tabEx, TAG: "NumberingSetup") { Data = this.SAS };
            this.TreeNodes.Add(ncp);
        }
    }
}
