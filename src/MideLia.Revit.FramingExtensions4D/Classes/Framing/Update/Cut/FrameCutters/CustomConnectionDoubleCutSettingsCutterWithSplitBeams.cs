/*
 * Lets the double cut settings cutter reach every piece of split connection members. The override
 * binds the connection's items to the main beams of the given framing beams. It then pairs each
 * bound item with the main beam and all of its split pieces, so CutMember cuts each piece with
 * that item's settings. The base's customConnectionBeams are still the ones excluded from the
 * crossing beams.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.FrameCutters
{
    /// <summary>
    /// The double cut settings cutter for a connection whose members may have been split: the
    /// items are bound to the connection's framing members, and every piece of a split member is
    /// cut with the settings of the member's item.
    /// </summary>
    public class CustomConnectionDoubleCutSettingsCutterWithSplitBeams : CustomConnectionDoubleCutSettingsCutter
    {
        private readonly Document _doc;
        private readonly List<FramingBeam> _framingBeams;

        public CustomConnectionDoubleCutSettingsCutterWithSplitBeams(Document doc, CustomConnectionBase customConnection,
            List<FramingBeam> framingBeams, List<FamilyInstance> customConnectionBeams, IEnumerable<FamilyInstance> beamsToCut,
            List<FamilyInstance> elementsCuttingNoggingsWithVoid, bool useUnCut)
            : base(customConnection, customConnectionBeams, beamsToCut, elementsCuttingNoggingsWithVoid, useUnCut)
        {
            _doc = doc;
            _framingBeams = framingBeams ?? new List<FramingBeam>();
        }

        protected override List<KeyValuePair<FamilyInstance, ItemInJoinVm>> GetMembersWithItems()
        {
            // Null framing beams, or beams that are not family instances, stay as null entries, so
            // positions keep matching _framingBeams and the binder's keys.
            var mainBeams = _framingBeams.Select(x => x?.GetBeam(_doc) as FamilyInstance).ToList();
            var items = CustomJoinToBeamsBinder.BindBeamsToCustomJoinItems(mainBeams, CustomConnection);
            var result = new List<KeyValuePair<FamilyInstance, ItemInJoinVm>>();
            // Keys at or past the framing beams' count are dropped, as in the base.
            foreach (var item in items.Where(x => x.Key < _framingBeams.Count))
            {
                FramingBeam framingBeam = _framingBeams[item.Key];
                var pieces = new List<FamilyInstance> { mainBeams[item.Key] };
                pieces.AddRange((framingBeam?.SplittedBeams ?? new List<FramingBeam>()).Select(x => x?.GetBeam(_doc) as FamilyInstance));
                // Nulls are dropped only now, after indexing. Example: a main beam with two split
                // pieces gives three pairs sharing one item.
                result.AddRange(pieces.Where(x => x != null)
                    .Select(x => new KeyValuePair<FamilyInstance, ItemInJoinVm>(x, item.Value)));
            }
            return result;
        }
    }
}
