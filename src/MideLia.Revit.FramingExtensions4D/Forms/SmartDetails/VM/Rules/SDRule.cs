using System.Xml.Serialization;
using MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules.Model.SubModel2D;
using MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    /// <summary>
    /// A Smart Details rule: how a detail is placed on an element. It keeps where its page is in
    /// the configuration window (tree node and tab), its name and picture, the axis it is placed
    /// along, the connections it applies to and the documents whose elements it looks at.
    /// </summary>
    [XmlInclude(typeof(PointBasedRule))]
    [XmlInclude(typeof(LineBasedRule))]
    public class SDRule
    {
        public string RuleName { get; set; } = string.Empty;

        public int SelectedTreeNodeIndex { get; set; }

        public int SelectedTabIndex { get; set; }

        /// <summary>
        /// The file name of the rule's picture among the Smart Details tab pictures.
        /// </summary>
        public string BaseImage { get; set; } = string.Empty;

        public AxisSettings XAxis { get; set; } = new AxisSettings();

        public ConnectionTypeSettings ConnTypeSettings { get; set; } = new ConnectionTypeSettings();

        public DocumentsType Documents { get; set; } = DocumentsType.CurrentDocument;

        public DetailSettings DetailSettings { get; set; } = new DetailSettings();

        /// <summary>A rule whose axis lies on a side face of the element (left, right or both).</summary>
        public bool IsSideRule()
        {
            return XAxis.Location == Location.Left || XAxis.Location == Location.Right || XAxis.Location == Location.LeftAndRight;
        }

        /// <summary>A rule whose axis lies on the top or bottom face of the element, across its height.</summary>
        public bool IsHeightRule()
        {
            return XAxis.Location == Location.Top || XAxis.Location == Location.Bottom || XAxis.Location == Location.TopAndBottom;
        }

        /// <summary>A rule whose axis lies on an end face of the element (start, end or both), across its depth.</summary>
        public bool IsDepthRule()
        {
            return XAxis.Location == Location.Start || XAxis.Location == Location.End || XAxis.Location == Location.StartAndEnd;
        }
    }
}
