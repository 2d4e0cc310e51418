/*
 * For each frame opening with settings, cuts the header and sill connections' members against the
 * opening's vertical members and the frame's top and bottom plates. The plates are fetched once
 * and shared by all openings, while the verticals are gathered per opening. Each connection is
 * handed with its beams to CustomConnectionDoubleCutSettingsCutter in cut mode, with no void
 * elements.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Cut
{
    /// <summary>
    /// Cuts the horizontal members of the frame's openings (headers and sills, each a custom
    /// connection) against the vertical members of the openings (kings, trimmers and cripples) and
    /// the top and bottom plates, by the cut settings of the connections' items.
    /// </summary>
    public class CustomJoinOpeningHorizontalCutter
    {
        private readonly TotalFrame _frame;
        private readonly Document _doc;

        public CustomJoinOpeningHorizontalCutter(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
        }

        public void Cut()
        {
            var plates = _frame.GetTopBottomPlateBeamsForCoping(_doc, true);
            // A frame with no openings list cuts nothing.
            foreach (FrameOpening opening in _frame.FrameOpenings ?? new List<FrameOpening>())
            {
                var settings = opening.OpeningSettings;
                // Without settings there are no header or sill connections, so the opening is
                // passed over.
                if (settings == null)
                {
                    continue;
                }
                var verticals = new List<FamilyInstance>();
                verticals.AddRange(opening.GetKingBeams(_doc));
                verticals.AddRange(opening.GetTrimerBeams(_doc));
                verticals.AddRange(opening.GetTopTrimerBeams(_doc));
                verticals.AddRange(opening.GetBottomTrimerBeams(_doc));
                verticals.AddRange(opening.GetTopCrippleBeams(_doc));
                verticals.AddRange(opening.GetBottomCrippleBeams(_doc));
                // Nulls from any getter are dropped here, before the list is shared by both
                // connections.
                var targets = verticals.Concat(plates).Where(x => x != null).ToList();

                Cut(settings.CustommHeaderType, opening.GetHeaderBeams(_doc, false), targets);
                Cut(settings.CustomSillType, opening.GetSillBeams(_doc, false), targets);
            }
        }

        private static void Cut(CustomConnectionBase connection, List<FamilyInstance> connectionBeams, List<FamilyInstance> targets)
        {
            // An opening without a header or sill connection, or without that connection's
            // members, still has the other one cut.
            if (connection == null || connectionBeams == null || connectionBeams.Count == 0)
            {
                return;
            }
            new CustomConnectionDoubleCutSettingsCutter(connection, connectionBeams, targets).Cut();
        }
    }
}
