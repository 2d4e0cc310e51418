/*
 * Reuses the hole placement of VerticalHolesUpdater and changes two hooks: which manager holds the
 * settings and placed elements, and which lines to place along. The base CreateUpdateHoles gives
 * this class the plates and horizontal noggings when no members are passed, and then places one
 * element per returned curve for every tab.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.VerticalHoles;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Details
{
    /// <summary>
    /// Places the details on the horizontal members of a frame (its plates and horizontal
    /// noggings): one along each member, on the frame's plane.
    /// </summary>
    public class DetailsOnHorizontalUpdater : VerticalHolesUpdater
    {
        public DetailsOnHorizontalUpdater(FrameDatumPlane datumPlane, TotalFrame frame, FramingHost frameHost, bool isRunningFromSeparateAddDetailsCommand)
            : base(datumPlane, frame, frameHost, isRunningFromSeparateAddDetailsCommand)
        {
        }

        /// <summary>
        /// When the frame has no such manager, the base CreateUpdateHoles returns without placing
        /// anything.
        /// </summary>
        protected override VerticalHolesManager GetManager()
        {
            return _frame.DetailsOnHorizontalManager;
        }

        protected override List<Curve> GetPlacementCurves(Document doc, List<FamilyInstance> studs, List<FamilyInstance> horizontals)
        {
            // Studs are ignored here. Members without a location curve, or whose curve
            // PushCurveOnPlane returns as null, are dropped, so there can be fewer curves than
            // members.
            return horizontals.Select(x => x.Location as LocationCurve)
                .Where(x => x != null)
                .Select(x => _datumPlane.PushCurveOnPlane(x.Curve))
                .Where(x => x != null)
                .ToList();
        }
    }
}
