/*
 * Holds a parsed member and its cuts as settable properties; the cut list starts empty rather than
 * null, so callers can add to it at once.
 */
using System.Collections.Generic;
using MideLia.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using MideLia.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

namespace MideLia.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations
{
    /// <summary>A parsed member and the cuts found on it.</summary>
    public class ParsedBeamWithCuts : IParsedBeamWithCuts
    {
        public IParsedBeam ParsedBeam { get; set; }

        public List<ICut> Cuts { get; set; } = new List<ICut>();
    }
}
