/*
 * Copies each item's build-in-place settings from a custom join block onto a segment's framing
 * beams, and writes an analyzed item's position in its group as a beam's row number. The four
 * public overloads differ only in segment type. Each one collects the segment's beams from the
 * document and passes them to one private routine, which pairs beams with join items.
 */
using System.Collections.Generic;
using MideLia.Revit.Extentions;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters
{
    public static class CustomJoinUpdaterUtils
    {
        public static void SetBuildInPlaceParameter(FrameOpeningSegment segment, Document doc,
            CustomConnectionBase customConnection)
        {
            SetBuildInPlaceParameter(segment?.GetAllBeams(doc), customConnection);
        }

        public static void SetBuildInPlaceParameter(VerticalFrameSegment segment, Document doc,
            CustomConnectionBase customConnection)
        {
            SetBuildInPlaceParameter(segment?.GetAllBeams(doc), customConnection);
        }

        public static void SetBuildInPlaceParameter(HorizontalFrameSegment segment, Document doc,
            CustomConnectionBase customConnection)
        {
            SetBuildInPlaceParameter(segment?.GetAllBeams(doc), customConnection);
        }

        public static void SetBuildInPlaceParameter(FrameSegment segment, Document doc,
            CustomConnectionBase customConnection)
        {
            SetBuildInPlaceParameter(segment?.GetAllBeams(doc), customConnection);
        }

        /// <summary>
        /// The binder's dictionary keys are indices into beams, so the list must stay in the order
        /// the binder received it. Any exception, from the binder or from a setter, ends the loop
        /// at that entry. Entries already written keep their new values, and the caller is not
        /// told.
        /// </summary>
        private static void SetBuildInPlaceParameter(List<FamilyInstance> beams, CustomConnectionBase customConnection)
        {
            try
            {
                Dictionary<int, ItemInJoinVm> connection;
                connection = CustomJoinToBeamsBinder.BindBeamsToCustomJoinItems(beams, customConnection);
                foreach (var item in connection)
                {
                    // The two flags are written directly to the beam, and then SetTo hands the
                    // whole settings object to that same beam.
                    beams[item.Key].SetBuildInPlace(item.Value.BuildInPlaceSettings.BuildInPlace);
                    beams[item.Key].SetLinkToConnectedWall(item.Value.BuildInPlaceSettings.LinkToConnectedWall);
                    item.Value.BuildInPlaceSettings.SetTo(beams[item.Key]);
                }
            }
            catch
            {
                // just not to crash after parameter set-ups

            }
        }

        public static void SetRowParameter(this Element beam, CustomJoinItemAnalyzed item)
        {
            // If either argument is null, the beam is left unchanged.
            if (beam != null && item != null)
            {
                beam.SetRowNumber(item.IndexInGroup);
            }
        }
    }
}
