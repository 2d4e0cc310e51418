/*
 * Defines top trimmer stud managers, including a subclass that also carries a custom block
 * definition and measures that block's width per side through BlockAnalyzer. XmlInclude lets the
 * serializer write and read the subclass wherever a TopTrimmerStudManager is declared.
 */
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Frame;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.TrimmerStudManagers
{
    [XmlInclude(typeof(TopTrimmerStudManagerWithCustomBlock))]
    public class TopTrimmerStudManager : TrimmerStudManager
    {
        public TopTrimmerStudManager()
        {

        }

        public TopTrimmerStudManager(int count) : base(count)
        {
        }

        public bool IsPreassembled { get; set; }
    }

    public class TopTrimmerStudManagerWithCustomBlock : TopTrimmerStudManager
    {
        public CustomTopBottomTrimmerType CustomTopTrimmerType { get; set; }

        public TopTrimmerStudManagerWithCustomBlock()
        {

        }

        public TopTrimmerStudManagerWithCustomBlock(int count, CustomTopBottomTrimmerType customTopTrimmerType) : base(count)
        {
            CustomTopTrimmerType = customTopTrimmerType;
        }

        /// <summary>
        /// Only FrameSide.Left uses the left definition, and any other side uses the right. A null
        /// custom type passes null to BlockAnalyzer rather than failing here.
        /// </summary>
        public double GetWidth(TotalFrame frame, Document doc, FrameSide side)
        {

            if (side == FrameSide.Left)
            {
                return new BlockAnalyzer(CustomTopTrimmerType?.Left, frame, doc).GetBlockWidth(true);
            }

            return new BlockAnalyzer(CustomTopTrimmerType?.Right, frame, doc).GetBlockWidth(true);
        }
    }
}
