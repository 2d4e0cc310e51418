using MideLia.CommonControls.UI.TreeConfiguration.Classes;
using MideLia.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    /// <summary>
    /// The tree of a part or sheathing configuration window: the derived tree adds a node for
    /// each part of the configuration, each node's tabs bound to that part.
    /// </summary>
    public abstract class ConfigurationTreeWindowVMBase<TConfiguration> : TreeWindowVM
    {
        protected ConfigurationTreeWindowVMBase(TConfiguration configuration)
        {
            Configuration = configuration;
        }

        /// <summary>
        /// The configuration the tree edits.
        /// </summary>
        public TConfiguration Configuration { get; }

        /// <summary>
        /// A tab bound to the given part of the configuration.
        /// </summary>
        protected static ITreeViewTabProvider Tab(ITreeViewTabProvider tab, object data)
        {
            tab.Data = data;
            return tab;
        }

        /// <summary>
        /// Adds a node with the localized caption (defaultCaption when the key has none) and its tabs.
        /// </summary>
        protected void AddNode(string captionKey, string defaultCaption, string tag, params ITreeViewTabProvider[] tabs)
        {
            var node = new TreeViewNodeProvider(FramingLocalizationUtils.GetString(captionKey, defaultCaption),
                new ObservableCollectionEx<ITreeViewTabProvider>(tabs), tag);
            node.Data = Configuration;
            TreeNodes.Add(node);
        }
    }
}
