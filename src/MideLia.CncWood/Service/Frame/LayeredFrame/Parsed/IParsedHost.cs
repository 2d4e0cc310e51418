using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.GeometryAnalyzer.ValueObjects;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;

namespace MideLia.CncWood.Service.Frame.LayeredFrame.Parsed
{
    /// <summary>
    /// A framed host after parsing: the frame it came from, its bounding planes and sizes, the
    /// rotation that takes its own axes to the project's XYZ, and its parsed layers.
    /// </summary>
    public interface IParsedHost
    {
        ExportedFrame Frame { get; }

        BoundingPlanes BP { get; }

        Transform RotationToXYZTransform { get; }

        FrameVectors FrameVectors { get; }

        /// <summary>
        /// Length, height and thickness of the host's bounding box, in internal units.
        /// </summary>
        double BoundingL { get; }

        double BoundingH { get; }

        double BoundingThickness { get; }

        List<IParsedLayer> Layers { get; }
    }
}
