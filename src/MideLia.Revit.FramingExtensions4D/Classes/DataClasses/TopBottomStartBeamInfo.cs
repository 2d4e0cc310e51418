/*
 * Holds a LengthenV value, an End index, and flags for whether both ends apply and whether it
 * counts from the start. The parameterless constructor leaves LengthenV and End at 0 and both
 * flags false. The other constructor leaves LengthenV at 0 and sets IsFromStart to true unless
 * told otherwise.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Framing.BeamSplitting;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class TopBottomStartBeamInfo
    {
        public double LengthenV
        {
            get; set;
        }

        public bool IsFromStart
        {
            get; set;
        }

        public int End
        {
            get;set;
        }

        public bool BothEnds
        {
            get; set;
        }
        public TopBottomStartBeamInfo()
        { }
        public TopBottomStartBeamInfo(int end, bool both, bool start = true)
        {
            End = end;
            BothEnds = both;
            IsFromStart = start;
        }
    }
}
