using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.GeometryAnalyzer.GeometryParsers.Cuts;
using MideLia.GeometryAnalyzer.ValueObjects;

namespace MideLia.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces
{
    /// <summary>
    /// A framing member measured from its solids: length along the member, width and height
    /// across it, the line through the middle of the solids from start to end, the planes of
    /// the member's box and of its frame, and the markings laid on it.
    /// </summary>
    public interface IParsedBeam : IParsedElement
    {
        double L_by_Solids { get; }

        double W_by_Solids { get; }

        double H_by_Solids { get; }

        /// <summary>The line through the middle of the member's solids, from its start plane to its end plane.</summary>
        Curve LC_by_Solids { get; }

        /// <summary>The bounding planes of the frame the member belongs to (null when it has none).</summary>
        BoundingPlanes FrameBP { get; }

        List<MarkingInfo> Markings { get; }
    }
}
