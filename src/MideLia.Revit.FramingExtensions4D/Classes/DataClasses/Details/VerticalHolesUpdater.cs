using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.VerticalHoles;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Frame;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Details
{
    /// <summary>
    /// Places the vertical service holes of a frame: in the middle of each bay between two
    /// neighbouring studs, an element of the tab's type runs up from the lowest to the highest
    /// end of the two studs. Every tab (the main one and the further ones) with a type found in
    /// the document places its elements, kept in its own list of the manager. The elements placed
    /// before are removed first.
    /// </summary>
    public class VerticalHolesUpdater
    {
        private const double Tolerance = 1e-6;

        protected readonly FrameDatumPlane _datumPlane;
        protected readonly TotalFrame _frame;
        protected readonly FramingHost _frameHost;
        private readonly bool _isRunningFromSeparateAddDetailsCommand;

        public VerticalHolesUpdater(FrameDatumPlane datumPlane, TotalFrame frame, FramingHost frameHost, bool isRunningFromSeparateAddDetailsCommand)
        {
            _datumPlane = datumPlane;
            _frame = frame;
            _frameHost = frameHost;
            _isRunningFromSeparateAddDetailsCommand = isRunningFromSeparateAddDetailsCommand;
        }

        /// <summary>The manager of the elements this updater places.</summary>
        protected virtual VerticalHolesManager GetManager()
        {
            return _frame.VerticalHoleManager;
        }

        /// <summary>
        /// Places the elements of every tab anew. The studs (or horizontal members) to place on
        /// are taken from the frame when not given.
        /// </summary>
        public void CreateUpdateHoles(Document doc, HostObjectProfileInLayer wallsProfile, FramingUpdater updater,
            List<FamilyInstance> studs = null, List<FamilyInstance> horizontals = null)
        {
            VerticalHolesManager manager = GetManager();
            VerticalHolesInfo settings = manager?.VertHoleSettings;
            if (settings == null)
            {
                return;
            }
            if (_isRunningFromSeparateAddDetailsCommand)
            {
                settings.UseAddDetailsCommand = true;
            }
            List<Curve> curves = GetPlacementCurves(doc, studs ?? _frame.GetVerticalBeams(doc),
                horizontals ?? _frame.GetAllTopBottomPlateBeams(doc).Concat(_frame.GetHorizontalNoggingBeams(doc)).ToList());
            Level level = updater._frameManager.FrameHostLevel;

            var tabs = new List<VerticalHolesInfo> { settings };
            tabs.AddRange(settings.AdditionalTabs ?? new List<VerticalHolesInfo>());
            var lists = new List<List<VerticalHoleInstance>> { manager.Holes, manager.Holes1, manager.Holes2, manager.Holes3, manager.Holes4 };
            for (int i = 0; i < lists.Count && i < tabs.Count; i++)
            {
                lists[i] = Place(doc, level, tabs[i], lists[i], curves);
            }
            manager.Holes = lists[0];
            manager.Holes1 = lists[1];
            manager.Holes2 = lists[2];
            manager.Holes3 = lists[3];
            manager.Holes4 = lists[4];
        }

        private List<VerticalHoleInstance> Place(Document doc, Level level, VerticalHolesInfo tab, List<VerticalHoleInstance> placed, List<Curve> curves)
        {
            (placed ?? new List<VerticalHoleInstance>()).Where(x => x?.CreatedSegment != null)
                .ToList().ForEach(x => x.CreatedSegment.RemoveAllBeams(doc));
            var result = new List<VerticalHoleInstance>();
            if (tab == null)
            {
                return result;
            }
            tab.UpdateTypeInfo(doc);
            var symbol = tab.IsTypeFoundInCurrentProject ? doc.GetElement(tab.TypeUID) as FamilySymbol : null;
            if (symbol == null)
            {
                return result;
            }
            var beamSettings = _frame.GetCreateBeamData();
            for (int i = 0; i < curves.Count; i++)
            {
                var segment = new VerticalFrameSegment(curves[i], i, FrameSide.Center, symbol);
                var element = beamSettings.CreateBeam(_frameHost.UniqueId, doc, symbol, level, curves[i], true);
                if (element != null)
                {
                    segment.ProfileCurve.FramingBeamsMngr.AddFramingBeam(new FramingBeam(element));
                    result.Add(new VerticalHoleInstance { CreatedSegment = segment });
                }
            }
            return result;
        }

        /// <summary>
        /// The lines the elements are placed along: one in the middle of each bay between
        /// neighbouring studs (ordered along the frame), on the frame's plane.
        /// </summary>
        protected virtual List<Curve> GetPlacementCurves(Document doc, List<FamilyInstance> studs, List<FamilyInstance> horizontals)
        {
            XYZ leftToRight = _datumPlane.LeftToRight.Normalize();
            XYZ up = _datumPlane.BottomToTop.Normalize();
            var lines = studs.Select(x => x.Location as LocationCurve)
                .Where(x => x != null)
                .Select(x => x.Curve)
                .OrderBy(x => x.Evaluate(0.5, true).DotProduct(leftToRight))
                .ToList();
            var result = new List<Curve>();
            for (int i = 0; i + 1 < lines.Count; i++)
            {
                var ends = new[] { lines[i].GetEndPoint(0), lines[i].GetEndPoint(1), lines[i + 1].GetEndPoint(0), lines[i + 1].GetEndPoint(1) };
                XYZ middle = (lines[i].Evaluate(0.5, true) + lines[i + 1].Evaluate(0.5, true)) / 2;
                double bottom = ends.Min(x => x.DotProduct(up));
                double top = ends.Max(x => x.DotProduct(up));
                if (top - bottom < Tolerance
                    || (lines[i + 1].Evaluate(0.5, true) - lines[i].Evaluate(0.5, true)).DotProduct(leftToRight) < Tolerance)
                {
                    continue;
                }
                XYZ start = _datumPlane.PushPointsOnPlane(middle + up * (bottom - middle.DotProduct(up)));
                XYZ end = _datumPlane.PushPointsOnPlane(middle + up * (top - middle.DotProduct(up)));
                result.Add(Line.CreateBound(start, end));
            }
            return result;
        }
    }
}
