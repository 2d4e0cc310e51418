using System.Collections.Generic;
using MideLia.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

namespace MideLia.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces
{
    /// <summary>Pairs a parsed member with its cuts.</summary>
    public interface IParsedBeamCutsFactory
    {
        IParsedBeamWithCuts Create(IParsedBeam beam, List<ICut> cuts);
    }
}
