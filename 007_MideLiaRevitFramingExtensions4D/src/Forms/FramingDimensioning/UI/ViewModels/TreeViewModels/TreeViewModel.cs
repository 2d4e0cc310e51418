using System.Linq;
using MideLia.CommonControls.UI.TreeConfiguration.Classes;
using MideLia.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events;
using MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using MideLia.Revit.WPFStyles.ObservableCollections;
using Prism.Events;

namespace MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels
{
    /// <summary>
    /// The tree of the selected configuration: a node per rule, in the rules' order (the
    /// "Dimension Lines by Priority" list), with a tab per measure-details tab of the rule. It is
    /// rebuilt on every configuration change, then TreeNodesChangeEvent is raised and the first
    /// rule is selected.
    /// </summary>
    public class TreeViewModel
    {
        public const string RuleNodeTag = "MeasureRule";
        public const string DetailsTabTag = "MeasureDetails";

        private readonly IEventAggregator _eventAggregator;
        private TreeViewNodeProvider _selectedNode;

        public TreeViewModel(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            TreeNodeViewModel = new TreeWindowVM();
            _eventAggregator.GetEvent<MeasureConfigurationChangeEvent>().Subscribe(ConfigurationChanged);
        }

        public TreeWindowVM TreeNodeViewModel { get; private set; }

        /// <summary>
        /// The chosen node; a node holding a rule publishes it (MeasureRuleChangeEvent) for the rule
        /// editor (MeasureRuleViewModel), whose repositories this fragment lacks (README).
        /// </summary>
        public TreeViewNodeProvider SelectedNode
        {
            get { return _selectedNode; }
            set
            {
                _selectedNode = value;
                var rule = value?.Data as MeasureRuleWrapper;
                if (rule != null)
                {
                    _eventAggregator.GetEvent<MeasureRuleChangeEvent>().Publish(rule);
                }
            }
        }

        private void ConfigurationChanged(MeasureConfigurationWrapper configuration)
        {
            TreeNodeViewModel.TreeNodes.Clear();
            foreach (var rule in configuration.Rules)
            {
                var tabs = new ObservableCollectionEx<ITreeViewTabProvider>();
                foreach (var details in rule.MeasureDetails)
                {
                    tabs.Add(new TreeViewTabProviderBase { TAG = DetailsTabTag, DisplayName = details.Name, Data = details });
                }

                TreeNodeViewModel.TreeNodes.Add(new TreeViewNodeProvider(rule.Name, tabs, RuleNodeTag) { Data = rule });
            }

            _eventAggregator.GetEvent<TreeNodesChangeEvent>().Publish();
            SelectedNode = TreeNodeViewModel.TreeNodes.FirstOrDefault();
        }
    }
}
