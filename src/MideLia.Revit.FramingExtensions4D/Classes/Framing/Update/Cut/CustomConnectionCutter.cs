using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.ElementUtils.CutUtils;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Cut
{
    /// <summary>
    /// Cuts framing members with the members of a custom connection: each member of the connection
    /// cuts the given members whose boxes meet its box. In un-cut mode the cuts between them are
    /// removed instead.
    /// </summary>
    public class CustomConnectionCutter : ICustomConnectionCutter
    {
        private readonly List<FamilyInstance> _customConnectionBeams;
        private readonly List<FamilyInstance> _beamsToCut;
        private readonly bool _useUnCut;

        /// <summary>
        /// The connection the cutting members belong to (derived cutters read its item settings).
        /// </summary>
        protected CustomConnectionBase CustomConnection { get; }

        public CustomConnectionCutter(CustomConnectionBase customConnection, List<FamilyInstance> customConnectionBeams,
            IEnumerable<FamilyInstance> beamsToCut, bool useUnCut = false)
        {
            CustomConnection = customConnection;
            _customConnectionBeams = customConnectionBeams ?? new List<FamilyInstance>();
            _beamsToCut = beamsToCut?.Where(x => x != null).ToList() ?? new List<FamilyInstance>();
            _useUnCut = useUnCut;
        }

        public void Cut()
        {
            foreach (FamilyInstance cutting in _customConnectionBeams.Where(x => x != null && x.IsValidObject))
            {
                List<FamilyInstance> targets = GetBeamsToCut(_beamsToCut, cutting).ToList();
                if (targets.Count == 0)
                {
                    continue;
                }

                if (_useUnCut)
                {
                    CutUtils.UnCutBeamsWithEachOther(cutting, targets);
                }
                else
                {
                    MultiHostCutBeamsService.Cut(cutting, targets);
                }
            }
        }

        /// <summary>
        /// The members the cutting element cuts: those whose boxes meet its box, except itself and
        /// the members of the connection.
        /// </summary>
        protected virtual IEnumerable<FamilyInstance> GetBeamsToCut(IEnumerable<FamilyInstance> beamsToCut, FamilyInstance cuttingElement)
        {
            BoundingBoxXYZ box = cuttingElement?.get_BoundingBox(null);
            if (box == null || beamsToCut == null)
            {
                return Enumerable.Empty<FamilyInstance>();
            }

            var ownIds = new HashSet<ElementId>(_customConnectionBeams.Where(x => x != null).Select(x => x.Id));
            return beamsToCut.Where(x => x != null && x.IsValidObject && !ownIds.Contains(x.Id))
                .Where(x => BoxesMeet(box, x.get_BoundingBox(null)));
        }

        internal static bool BoxesMeet(BoundingBoxXYZ first, BoundingBoxXYZ second)
        {
            return first != null && second != null
                   && first.Min.X <= second.Max.X && first.Max.X >= second.Min.X
                   && first.Min.Y <= second.Max.Y && first.Max.Y >= second.Min.Y
                   && first.Min.Z <= second.Max.Z && first.Max.Z >= second.Min.Z;
        }
    }
}
