using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Ac.Gui.Controls;
using MideLia.CommonControls.UI.TreeConfiguration.Classes.Interfaces;

namespace MideLia.CommonControls.UI.TreeConfiguration
{
    /// <summary>
    /// The configuration window: the saved configurations with their buttons on top, the tree of
    /// the current configuration on the left and the tabs of the selected node on the right. A
    /// tab is shown with the template whose resource key is the tab's TAG (the add-in merges its
    /// template dictionaries into Resources). F1 opens HelpUrl.
    /// </summary>
    public partial class TreeConfigMainWindow : Window
    {
        public TreeConfigMainWindow()
        {
            InitializeComponent();
            tc.ContentTemplateSelector = new TabTemplateByTag(this);
            KeyDown += OnKeyDown;
        }

        /// <summary>
        /// The document the bound configuration works on; templates reach it through the window.
        /// </summary>
        public object DocHolder { get; set; }

        /// <summary>
        /// The help page F1 opens.
        /// </summary>
        public string HelpUrl { get; set; }

        /// <summary>
        /// Shows a configuration: its tree nodes in the list and the tabs of the first node.
        /// </summary>
        public void BindCurrentConfig(object configuration)
        {
            grid.DataContext = configuration;
            if (listBox.Items.Count > 0 && listBox.SelectedIndex < 0)
            {
                listBox.SelectedIndex = 0;
            }
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F1 && !string.IsNullOrWhiteSpace(HelpUrl))
            {
                HttpLinkLauncher.OpenLink(HelpUrl);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Picks a tab's template by the tab's TAG.
        /// </summary>
        private sealed class TabTemplateByTag : DataTemplateSelector
        {
            private readonly FrameworkElement _owner;

            public TabTemplateByTag(FrameworkElement owner)
            {
                _owner = owner;
            }

            public override DataTemplate SelectTemplate(object item, DependencyObject container)
            {
                var tab = item as ITreeViewTabProvider;
                if (tab != null && !string.IsNullOrEmpty(tab.TAG))
                {
                    var template = _owner.TryFindResource(tab.TAG) as DataTemplate;
                    if (template != null)
                    {
                        return template;
                    }
                }
                return base.SelectTemplate(item, container);
            }
        }
    }
}
