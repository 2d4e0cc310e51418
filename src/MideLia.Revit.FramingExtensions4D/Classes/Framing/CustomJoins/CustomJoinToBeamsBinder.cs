using System.Collections.Generic;
using System.Linq;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    /// <summary>
    /// A member of a plate segment with its plate number (its index among the segment's members).
    /// </summary>
    public class PlateNumberAndFramingBeam
    {
        public PlateNumberAndFramingBeam(int plateNumber, FramingBeam framingBeam)
        {
            PlateNumber = plateNumber;
            FramingBeam = framingBeam;
        }

        public int PlateNumber { get; set; }

        public FramingBeam FramingBeam { get; set; }
    }

    /// <summary>
    /// Ties the members placed for a custom join back to the join's items. Members are placed item
    /// by item, each item giving as many members as its count, one after the other along the join
    /// (a row each); an item joined with the previous one starts again at that item's first row,
    /// one layer deeper.
    /// </summary>
    public static class CustomJoinToBeamsBinder
    {
        /// <summary>One placed member's item, row and depth layer.</summary>
        private class Slot
        {
            public ItemInJoinVm Item;
            public int Row;
            public int Depth;
        }

        /// <summary>The item each member index was placed for (members beyond the join's count are left out).</summary>
        public static Dictionary<int, ItemInJoinVm> BindBeamsToCustomJoinItems(List<FamilyInstance> beams, CustomConnectionBase customConnection)
        {
            var result = new Dictionary<int, ItemInJoinVm>();
            if (beams == null)
            {
                return result;
            }
            List<Slot> slots = GetSlots(customConnection);
            for (int i = 0; i < beams.Count && i < slots.Count; i++)
            {
                result[i] = slots[i].Item;
            }
            return result;
        }

        /// <summary>
        /// The segment's members by row: row number → the members in that row with their plate
        /// numbers.
        /// </summary>
        public static Dictionary<int, List<PlateNumberAndFramingBeam>> BindRowNumbersToFramingBeams(List<FramingBeam> framingBeams,
            CustomConnectionBase customConnection, Document doc)
        {
            var result = new Dictionary<int, List<PlateNumberAndFramingBeam>>();
            if (framingBeams == null)
            {
                return result;
            }
            List<Slot> slots = GetSlots(customConnection);
            for (int i = 0; i < framingBeams.Count && i < slots.Count; i++)
            {
                if (!result.TryGetValue(slots[i].Row, out var row))
                {
                    row = new List<PlateNumberAndFramingBeam>();
                    result[slots[i].Row] = row;
                }
                row.Add(new PlateNumberAndFramingBeam(i, framingBeams[i]));
            }
            return result;
        }

        /// <summary>
        /// The segment's placed members by row (lowest row first), each row split into its depth
        /// layers (first layer first).
        /// </summary>
        public static List<System.Tuple<int, List<List<FamilyInstance>>>> BindToInRows(List<FramingBeam> framingBeams,
            CustomConnectionBase customConnection, Document doc)
        {
            var result = new List<System.Tuple<int, List<List<FamilyInstance>>>>();
            if (framingBeams == null || doc == null)
            {
                return result;
            }
            List<Slot> slots = GetSlots(customConnection);
            var placed = new List<System.Tuple<Slot, FamilyInstance>>();
            for (int i = 0; i < framingBeams.Count && i < slots.Count; i++)
            {
                FamilyInstance beam = null;
                try
                {
                    beam = framingBeams[i]?.GetBeam(doc) as FamilyInstance;
                }
                catch
                {
                }
                if (beam != null)
                {
                    placed.Add(System.Tuple.Create(slots[i], beam));
                }
            }

            foreach (var row in placed.GroupBy(x => x.Item1.Row).OrderBy(x => x.Key))
            {
                var layers = row.GroupBy(x => x.Item1.Depth)
                    .OrderBy(x => x.Key)
                    .Select(x => x.Select(y => y.Item2).ToList())
                    .ToList();
                result.Add(System.Tuple.Create(row.Key, layers));
            }
            return result;
        }

        private static List<Slot> GetSlots(CustomConnectionBase customConnection)
        {
            var slots = new List<Slot>();
            var items = customConnection?.Definition?.Items;
            if (items == null)
            {
                return slots;
            }
            int nextRow = 0;
            int previousFirstRow = 0;
            int depth = 0;
            foreach (CustomJoinItemWithType item in items)
            {
                ItemInJoinVm definition = item?.JoinItemDefinition;
                if (definition == null || definition.Count <= 0)
                {
                    continue;
                }
                int firstRow;
                if (definition.AllignType == JoinItemAllignType.JoinWithPrevious && slots.Any())
                {
                    firstRow = previousFirstRow;
                    depth++;
                }
                else
                {
                    firstRow = nextRow;
                    depth = 0;
                }
                for (int i = 0; i < definition.Count; i++)
                {
                    slots.Add(new Slot { Item = definition, Row = firstRow + i, Depth = depth });
                }
                previousFirstRow = firstRow;
                nextRow = System.Math.Max(nextRow, firstRow + definition.Count);
            }
            return slots;
        }
    }
}
