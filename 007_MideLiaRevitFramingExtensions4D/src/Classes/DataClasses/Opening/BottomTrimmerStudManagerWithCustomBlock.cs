using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Frame;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// Bottom trimmers made from a custom top/bottom trimmer configuration.
    /// </summary>
    public class BottomTrimmerStudManagerWithCustomBlock : BottomTrimmerStudManager
    {
        public BottomTrimmerStudManagerWithCustomBlock()
        {
        }

        public BottomTrimmerStudManagerWithCustomBlock(int count, CustomTopBottomTrimmerType customTrimmerType) : base(count)
        {
            CustomTrimmerType = customTrimmerType;
        }

        public CustomTopBottomTrimmerType CustomTrimmerType { get; set; }

        /// <summary>
        /// Width of the custom block on the side its studs stand.
        /// </summary>
        public double GetWidth(TotalFrame frame, Document doc)
        {
            return GetWidth(frame, doc, LeftStuds?.Side ?? FrameSide.Left);
        }

        public double GetWidth(TotalFrame frame, Document doc, FrameSide side)
        {
            return new BlockAnalyzer(side == FrameSide.Left ? CustomTrimmerType?.Left : CustomTrimmerType?.Right, frame, doc).GetBlockWidth(true);
        }
    }
}
