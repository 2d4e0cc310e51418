using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters.PostUpdate
{
    /// <summary>
    /// Collects the kings and trimmers deleted while an opening is updated, and afterwards frees
    /// the header, top support header and sill beams that were joined to them: the join is
    /// dropped and that end is cut square again.
    /// </summary>
    public class DeletedVerticalOpeningElementsManager : IDeletedVerticalOpeningElementsManager
    {
        private readonly WallFramingManager _frameManager;
        private readonly List<ProfileCurve> _horizontalCurves;
        private readonly List<DeletedVerticalOpeningElementInfo> _deleted = new List<DeletedVerticalOpeningElementInfo>();

        public DeletedVerticalOpeningElementsManager(WallFramingManager frameManager, IEnumerable<ProfileCurve> horizontalCurves)
        {
            _frameManager = frameManager;
            _horizontalCurves = horizontalCurves.Where(x => x?.FramingBeamsMngr?.FramingBeams != null).ToList();
        }

        public void Add(DeletedVerticalOpeningElementInfo item)
        {
            _deleted.Add(item);
        }

        /// <summary>
        /// True when at least one horizontal beam end was freed.
        /// </summary>
        public bool FixHorizontalElements()
        {
            if (!_deleted.Any())
            {
                return false;
            }

            var doc = _frameManager.FrameHost.Document;
            var deletedUids = new HashSet<string>(_deleted.Select(x => x.ElementUid));
            bool fixedAny = false;
            foreach (var framingBeam in _horizontalCurves.SelectMany(x => x.FramingBeamsMngr.FramingBeams).Where(x => x != null))
            {
                var beam = framingBeam.GetBeam(doc) as FamilyInstance;
                if (framingBeam.JoinstoOnStart?.Element != null && deletedUids.Contains(framingBeam.JoinstoOnStart.Element.UniqueId))
                {
                    framingBeam.JoinstoOnStart = null;
                    beam?.SetStartData(null);
                    fixedAny = true;
                }

                if (framingBeam.JoinstoOnEnd?.Element != null && deletedUids.Contains(framingBeam.JoinstoOnEnd.Element.UniqueId))
                {
                    framingBeam.JoinstoOnEnd = null;
                    beam?.SetEndData(null);
                    fixedAny = true;
                }
            }

            _deleted.Clear();
            return fixedAny;
        }
    }
}
