using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace MideLia.CncWood.Service.CncDataFormat.Implementations.WupMachine.Providers.NailingLines
{
    /// <summary>
    /// Finds the nailers behind a sheathing panel (the framing members it is nailed to) and the
    /// lines its nails are shot along.
    /// </summary>
    public interface INailerProvider
    {
        /// <summary>
        /// The framing members whose bounding boxes touch the panel's box.
        /// </summary>
        List<Element> GetNailers(BoundingBoxXYZ sheathingBox);

        /// <summary>
        /// The nailing lines of the panel: the axis of each nailer taken onto the panel's face and
        /// cut to the panel's box.
        /// </summary>
        List<Curve> GetNailingCurves(Plane sheathingFace, BoundingBoxXYZ sheathingBox);
    }
}
