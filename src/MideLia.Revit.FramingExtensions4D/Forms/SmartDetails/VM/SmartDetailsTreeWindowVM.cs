using System;
using MideLia.CommonControls.UI.TreeConfiguration.Classes;
using MideLia.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.VM
{
    /// <summary>
    /// The tree of the Smart Details configuration window for one configuration: a node for each
    /// kind of face, with a tab for each detail priority. A tab edits the configuration's rule of
    /// its page (SelectedTreeNodeIndex, SelectedTabIndex = the tab's place in the node); a page the
    /// configuration has no rule for gets a new rule of the node's rule class. The top and bottom
    /// faces of line-based elements are node 8, as the LineTopBottomBasedCopy rules say; the other
    /// nodes are numbered in the tree's order.
    /// </summary>
    public class SmartDetailsTreeWindowVM : TreeWindowVM
    {
        public SmartDetailsTreeWindowVM(SmartDetailsConfiguration configuration)
        {
            Configuration = configuration;
            AddNode(0, "Line-Based: End Faces", "LineEndFaces", t => new LineBasedRule(),
                new LineEndFacesTab(), new LineEndFacesTab2(), new LineEndFacesTab3(), new LineEndFacesTab4());
            AddNode(1, "Line-Based: Side Faces", "LineSideFaces", t => new LineBasedRule(),
                new LineSideFacesTabProvider(), new LineSideFacesTab2(), new LineSideFacesTab3(), new LineSideFacesTab4());
            AddNode(2, "Line-Based: Vertical Side Faces", "LineVerticalSideFaces", t => new LineBasedRule(),
                new LineVerticalSideFacesTab(), new LineVerticalSideFacesTab2(), new LineVerticalSideFacesTab3(), new LineVerticalSideFacesTab4());
            AddNode(3, "Point-Based", "PointBased", t => new PointBasedRule(),
                new PointBasedTabProvider(), new PointBasedTab2(), new PointBasedTab3(), new PointBasedTab4());
            AddNode(4, "Point-Based: End Faces", "PointEndFaces", t => new PointBasedRule(),
                new PointEndFacesTab(), new PointEndFacesTab2(), new PointEndFacesTab3(), new PointEndFacesTab4());
            AddNode(5, "Point-Based: Side Faces", "PointSideFaces", t => new PointBasedRule(),
                new PointSideFacesTab(), new PointSideFacesTab2(), new PointSideFacesTab3(), new PointSideFacesTab4());
            AddNode(8, "Line-Based: Top and Bottom Faces", "LineTopBottomFaces", NewLineTopBottomRule,
                new LineTopBottomBasedTab(), new LineTopBottomBasedTab2(), new LineTopBottomBasedTab3(), new LineTopBottomBasedTab4());
        }

        /// <summary>
        /// The configuration the tree edits.
        /// </summary>
        public SmartDetailsConfiguration Configuration { get; }

        /// <summary>
        /// The first commit's rule class of a priority tab of the line-based top and bottom faces.
        /// </summary>
        public static SDRule NewLineTopBottomRule(int tabIndex)
        {
            switch (tabIndex)
            {
                case 1: return new LineTopBottomBasedCopy2();
                case 2: return new LineTopBottomBasedCopy3();
                case 3: return new LineTopBottomBasedCopy4();
                default: return new LineTopBottomBasedCopy();
            }
        }

        private void AddNode(int treeNodeIndex, string header, string tag, Func<int, SDRule> newRule,
            params MouseMoveChangeImageTabBase[] tabs)
        {
            for (int tabIndex = 0; tabIndex < tabs.Length; tabIndex++)
            {
                SDRule rule = Configuration.GetRule(treeNodeIndex, tabIndex);
                if (rule == null)
                {
                    rule = newRule(tabIndex);
                    rule.SelectedTreeNodeIndex = treeNodeIndex;
                    rule.SelectedTabIndex = tabIndex;
                    Configuration.Rules.Add(rule);
                }
                tabs[tabIndex].Data = rule;
            }
            TreeNodes.Add(new TreeViewNodeProvider(header, new ObservableCollectionEx<ITreeViewTabProvider>(tabs), tag) { Data = Configuration });
        }
    }
}
