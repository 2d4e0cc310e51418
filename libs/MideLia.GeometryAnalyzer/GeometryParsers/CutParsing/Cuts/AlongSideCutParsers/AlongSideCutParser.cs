using System.Collections.Generic;
using System.Linq;
using MideLia.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using MideLia.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using MideLia.GeometryAnalyzer.Enums;

namespace MideLia.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.AlongSideCutParsers
{
    /// <summary>Cuts that run along a side face of the member (longitudinal log house cuts).</summary>
    public static class AlongSideCutParser
    {
        /// <summary>
        /// Reorders the member's cuts so that all along-side cuts follow one another: they are
        /// moved, in their own order, to where the first of them stood; every other cut keeps
        /// its order around them.
        /// </summary>
        public static void GroupAlongSideCuts(IParsedBeamWithCuts beam)
        {
            if (beam?.Cuts == null)
                return;
            var cuts = beam.Cuts;
            var firstIndex = cuts.FindIndex(c => c != null && c.Type == CutType.AlongSideFace);
            if (firstIndex < 0)
                return;
            var alongSide = cuts.Where(c => c != null && c.Type == CutType.AlongSideFace).ToList();
            var before = cuts.Take(firstIndex).ToList();
            var after = cuts.Skip(firstIndex).Where(c => c == null || c.Type != CutType.AlongSideFace).ToList();
            var result = new List<ICut>(cuts.Count);
            result.AddRange(before);
            result.AddRange(alongSide);
            result.AddRange(after);
            beam.Cuts = result;
        }
    }
}
