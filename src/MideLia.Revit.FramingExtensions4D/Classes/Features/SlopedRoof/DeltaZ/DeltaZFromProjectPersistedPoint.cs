using System;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Framing;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Features.SlopedRoof.DeltaZ
{
    /// <summary>
    /// Writes on each member of a sloped frame how high its lowest end stands above the level the
    /// project keeps for the frame host (its elevation), so members along the slope can be told
    /// apart by height.
    /// </summary>
    public class DeltaZFromProjectPersistedPoint : ISetZDeltas
    {
        private const string DeltaZParameterName = "#Delta_Z";

        private readonly WallFramingManager _frameManager;
        private readonly Document _doc;

        private DeltaZFromProjectPersistedPoint(WallFramingManager frameManager, Document doc)
        {
            _frameManager = frameManager;
            _doc = doc;
        }

        public static ISetZDeltas GetDeltaZSetter(WallFramingManager frameManager, Document doc)
        {
            return new DeltaZFromProjectPersistedPoint(frameManager, doc);
        }

        /// <summary>
        /// Members without a location curve are left as they are.
        /// </summary>
        public void SetZDeltas()
        {
            double baseZ = _frameManager.FrameHostLevel?.Elevation ?? 0;
            foreach (FamilyInstance beam in _frameManager.Frame.GetAllFrameBeams(_doc, true))
            {
                Curve curve = (beam?.Location as LocationCurve)?.Curve;
                if (curve == null)
                {
                    continue;
                }
                double lowestZ = Math.Min(curve.GetEndPoint(0).Z, curve.GetEndPoint(1).Z);
                FramingParameterUtils.SetParameterValue(beam, DeltaZParameterName, lowestZ - baseZ);
            }
        }
    }
}
