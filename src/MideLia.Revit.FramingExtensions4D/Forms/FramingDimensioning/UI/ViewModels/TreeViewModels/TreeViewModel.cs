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
    /// rebuilt on every configuration change, then TreeNodesChangeEvent is raised. Reordering the
    /// list (drag and drop) reorders the shown configuration's rules, so OK measures in the order
    /// the list shows.
    /// </summary>
    public class TreeViewModel
    {
        public const string RuleNodeTag = "MeasureRule";
        public const string DetailsTabTag = "MeasureDetails";

        private readonly IEventAggregator _eventAggregator;
        private MeasureConfigurationWrapper _configuration;

        public TreeViewModel(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            TreeNodeViewModel = new TreeWindowVM();
            _eventAggregator.GetEvent<MeasureConfigurationChangeEvent>().Subscribe(ConfigurationChanged);
            TreeNodeViewModel.TreeNodes.CollectionChanged += (s, e) => ListReordered();
        }

        public TreeWindowVM TreeNodeViewModel { get; private set; }

        private void ListReordered()
        {
            if (_configuration != null)
            {
                _configuration.Model.Rules = TreeNodeViewModel.TreeNodes.Select(n => ((MeasureRuleWrapper)n.Data).Model).ToList();
            }
        }

        private void ConfigurationChanged(MeasureConfigurationWrapper configuration)
        {
            _configuration = null;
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

            _configuration = configuration;
            _eventAggregator.GetEvent<TreeNodesChangeEvent>().Publish();
        }
    }
}
