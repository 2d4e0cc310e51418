using System.Collections.Generic;
using MideLia.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

namespace MideLia.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces
{
    /// <summary>A parsed member together with the cuts found on it.</summary>
    public interface IParsedBeamWithCuts
    {
        IParsedBeam ParsedBeam { get; set; }

        List<ICut> Cuts { get; set; }
    }
}
