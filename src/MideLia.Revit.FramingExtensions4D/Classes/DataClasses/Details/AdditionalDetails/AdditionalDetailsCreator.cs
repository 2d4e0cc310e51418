using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using MideLia.Revit.FramingExtensions4D.Classes.Framing;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails
{
    /// <summary>
    /// Inserts the additional details of a frame from one tab of their settings: a detail of the
    /// tab's type at the start point (the lower end) of each stud of the frame, hosted by the
    /// stud. The details inserted before from the tab are removed first; the UniqueIds of the new
    /// ones are kept in the manager.
    /// </summary>
    public class AdditionalDetailsCreator
    {
        private readonly WallFramingManager _frameManager;
        private readonly VerticalHolesInfo _settings;

        public AdditionalDetailsCreator(WallFramingManager frameManager, VerticalHolesInfo settings)
        {
            _frameManager = frameManager;
            _settings = settings;
        }

        public void Create(AdditionalDetailsManager manager)
        {
            Document doc = _frameManager.FrameHost.Document;
            var previous = (manager.InserterDetails ?? new List<string>())
                .Select(doc.GetElement)
                .Where(x => x != null)
                .Select(x => x.Id)
                .ToList();
            if (previous.Any())
            {
                doc.Delete(previous);
            }
            manager.InserterDetails = new List<string>();

            _settings.UpdateTypeInfo(doc);
            var symbol = _settings.IsTypeFoundInCurrentProject ? doc.GetElement(_settings.TypeUID) as FamilySymbol : null;
            if (symbol == null)
            {
                return;
            }
            if (!symbol.IsActive)
            {
                symbol.Activate();
            }
            XYZ up = _frameManager.DatumPlane.BottomToTop.Normalize();
            foreach (FamilyInstance stud in _frameManager.Frame.GetVerticalBeams(doc))
            {
                if (!(stud.Location is LocationCurve location))
                {
                    continue;
                }
                XYZ a = location.Curve.GetEndPoint(0);
                XYZ b = location.Curve.GetEndPoint(1);
                XYZ origin = a.DotProduct(up) <= b.DotProduct(up) ? a : b;
                FamilyInstance detail = doc.Create.NewFamilyInstance(origin, symbol, stud, _frameManager.FrameHostLevel, StructuralType.NonStructural);
                if (detail != null)
                {
                    manager.InserterDetails.Add(detail.UniqueId);
                }
            }
        }
    }
}
