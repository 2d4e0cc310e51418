/*
 * Cuts each member of one custom connection against the given beams and voids, by the cut settings
 * of the item it is bound to. Cut takes member–item pairs from GetMembersWithItems, which a
 * subclass may override, and passes each pair to CutMember. CutMember splits the beams whose boxes
 * meet the member into those at its ends and the rest. It applies CutEndsType and CutType to them
 * through CutByType, then handles the void cuts. The _useUnCut flag, set at construction, turns
 * each step into a removal.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.ElementUtils.CutUtils;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Cut
{
    /// <summary>
    /// Cuts at a custom connection by the cut settings of each of its items: the item's CutType
    /// decides between the connection member and the members crossing it, its CutEndsType between
    /// the member and the members found at its ends. The opening elements given cut the
    /// connection's members they meet with their voids. In un-cut mode all those cuts are removed.
    /// </summary>
    public class CustomConnectionDoubleCutSettingsCutter : ICustomConnectionCutter
    {
        private readonly List<FamilyInstance> _beamsToCut;
        private readonly List<FamilyInstance> _elementsCuttingWithVoid;
        /// <summary>
        /// When true, the cuts the settings call for are removed instead of made; this is fixed for
        /// the cutter's life.
        /// </summary>
        private readonly bool _useUnCut;

        protected CustomConnectionBase CustomConnection { get; }

        protected List<FamilyInstance> CustomConnectionBeams { get; }

        public CustomConnectionDoubleCutSettingsCutter(CustomConnectionBase customConnection, List<FamilyInstance> customConnectionBeams,
            IEnumerable<FamilyInstance> beamsToCut, List<FamilyInstance> elementsCuttingNoggingsWithVoid = null, bool useUnCut = false)
        {
            CustomConnection = customConnection;
            CustomConnectionBeams = customConnectionBeams?.Where(x => x != null).ToList() ?? new List<FamilyInstance>();
            _beamsToCut = beamsToCut?.Where(x => x != null).ToList() ?? new List<FamilyInstance>();
            _elementsCuttingWithVoid = elementsCuttingNoggingsWithVoid ?? new List<FamilyInstance>();
            _useUnCut = useUnCut;
        }

        public void Cut()
        {
            foreach (var memberAndItem in GetMembersWithItems())
            {
                CutMember(memberAndItem.Key, memberAndItem.Value);
            }
        }

        /// <summary>
        /// Each member of the connection with the item it was placed for (members placed beyond
        /// the items' count are left out).
        /// </summary>
        protected virtual List<KeyValuePair<FamilyInstance, ItemInJoinVm>> GetMembersWithItems()
        {
            // Keys are read as positions in CustomConnectionBeams, so a key at or past its count
            // has no member and is dropped; having more items than members is therefore harmless.
            var items = CustomJoinToBeamsBinder.BindBeamsToCustomJoinItems(CustomConnectionBeams, CustomConnection);
            return items.Where(x => x.Key < CustomConnectionBeams.Count)
                .Select(x => new KeyValuePair<FamilyInstance, ItemInJoinVm>(CustomConnectionBeams[x.Key], x.Value))
                .ToList();
        }

        private void CutMember(FamilyInstance member, ItemInJoinVm item)
        {
            if (member == null || !member.IsValidObject || item == null)
            {
                return;
            }
            BoundingBoxXYZ box = member.get_BoundingBox(null);
            // Members of the same connection are never cut against each other here, even when
            // their boxes meet.
            var ownIds = new HashSet<ElementId>(CustomConnectionBeams.Select(x => x.Id));
            var crossing = _beamsToCut
                .Where(x => x.IsValidObject && !ownIds.Contains(x.Id) && CustomConnectionCutter.BoxesMeet(box, x.get_BoundingBox(null)))
                .ToList();
            // These are the crossing beams found at the member's ends, searched with the member's
            // B and H section sizes; everything else in crossing counts as crossing its run.
            var atEnds = CustomConnectionCutWithEndsCutter.GetBeamsIntersectingBeamsEnds(member.Document, member, crossing,
                FramingBeamUtils.GetB(member), FramingBeamUtils.GetH(member)).ToList();
            var notAtEnds = crossing.Except(atEnds).ToList();

            // A missing CutSettings counts as None for both kinds, so CutByType does nothing for
            // it. Example: CutType BridgingElementCutsOtherElements with CutEndsType None cuts
            // only the beams away from the ends.
            CutByType(member, notAtEnds, item.CutSettings?.CutType ?? BridgingCutType.None);
            CutByType(member, atEnds, item.CutSettings?.CutEndsType ?? BridgingCutType.None);

            foreach (var opening in _elementsCuttingWithVoid.Where(x => x != null && x.IsValidObject
                                                                        && CustomConnectionCutter.BoxesMeet(box, x.get_BoundingBox(null))))
            {
                bool exists = InstanceVoidCutUtils.InstanceVoidCutExists(member, opening);
                // Checking first keeps repeated runs from adding a cut twice or removing one that
                // is absent; a member that cannot take a void cut is left alone.
                if (_useUnCut && exists)
                {
                    InstanceVoidCutUtils.RemoveInstanceVoidCut(member.Document, member, opening);
                }
                else if (!_useUnCut && !exists && InstanceVoidCutUtils.CanBeCutWithVoid(member))
                {
                    InstanceVoidCutUtils.AddInstanceVoidCut(member.Document, member, opening);
                }
            }
        }

        private void CutByType(FamilyInstance member, List<FamilyInstance> others, BridgingCutType cutType)
        {
            // Nothing is done with no beams or a None type, so in un-cut mode only the beams whose
            // type was set are un-cut.
            if (others.Count == 0 || cutType == BridgingCutType.None)
            {
                return;
            }
            if (_useUnCut)
            {
                CutUtils.UnCutBeamsWithEachOther(member, others);
            }
            else if (cutType == BridgingCutType.BridgingElementCutsOtherElements)
            {
                // The member goes first, with all the others in one call.
                MultiHostCutBeamsService.Cut(member, others);
            }
            else
            {
                // Any other type reverses the roles: each other beam goes first with the member
                // alone, one call per beam.
                others.ForEach(x => MultiHostCutBeamsService.Cut(x, new List<FamilyInstance> { member }));
            }
        }
    }
}
