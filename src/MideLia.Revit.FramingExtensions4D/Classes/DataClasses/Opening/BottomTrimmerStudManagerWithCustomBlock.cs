using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Frame;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// Bottom trimmers made from a custom block: a top/bottom trimmer configuration (a block a
    /// side) or the custom join of a joined opening's bottom trimmer.
    /// </summary>
    public class BottomTrimmerStudManagerWithCustomBlock : BottomTrimmerStudManager
    {
        public BottomTrimmerStudManagerWithCustomBlock()
        {
        }

        public BottomTrimmerStudManagerWithCustomBlock(int count, CustomConnectionBase customTrimmerType) : base(count)
        {
            CustomTrimmerType = customTrimmerType;
        }

        public CustomConnectionBase CustomTrimmerType { get; set; }

        /// <summary>
        /// Width of the custom block on the side its studs stand.
        /// </summary>
        public double GetWidth(TotalFrame frame, Document doc)
        {
            return GetWidth(frame, doc, LeftStuds?.Side ?? FrameSide.Left);
        }

        public double GetWidth(TotalFrame frame, Document doc, FrameSide side)
        {
            CustomConnectionBase block = CustomTrimmerType is CustomTopBottomTrimmerType bySide
                ? (side == FrameSide.Left ? bySide.Left : bySide.Right)
                : CustomTrimmerType;
            return new BlockAnalyzer(block, frame, doc).GetBlockWidth(true);
        }
    }
}
