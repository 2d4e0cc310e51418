using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.VerticalHoles;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Details
{
    /// <summary>
    /// Places the details on the studs of a wall frame (the joists of a floor or roof frame): one
    /// along each of them, on the frame's plane.
    /// </summary>
    public class DetailsOnStudsJoistsUpdater : VerticalHolesUpdater
    {
        public DetailsOnStudsJoistsUpdater(FrameDatumPlane datumPlane, TotalFrame frame, FramingHost frameHost, bool isRunningFromSeparateAddDetailsCommand)
            : base(datumPlane, frame, frameHost, isRunningFromSeparateAddDetailsCommand)
        {
        }

        protected override VerticalHolesManager GetManager()
        {
            return _frame.DetailsOnStudsJoistsManager;
        }

        protected override List<Curve> GetPlacementCurves(Document doc, List<FamilyInstance> studs, List<FamilyInstance> horizontals)
        {
            return studs.Select(x => x.Location as LocationCurve)
                .Where(x => x != null)
                .Select(x => _datumPlane.PushCurveOnPlane(x.Curve))
                .Where(x => x != null)
                .ToList();
        }
    }
}
