/*
 * Reconciles an existing segment list in place with a needed list, matching the two by position.
 * Surplus existing segments lose their beams and are dropped, missing ones are appended from the
 * needed list, and every remaining segment then updates its info from the needed segment at the
 * same index.
 */
using System;
using System.Collections.Generic;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using Document = Autodesk.Revit.DB.Document;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;

    public class PlateSegmentSyncWithNeeded
    {
        private readonly Document _doc;
        private readonly bool _canChangeProfileNodes;

        public PlateSegmentSyncWithNeeded(Document doc, bool canChangeProfileNodes)
        {
            _doc = doc;
            _canChangeProfileNodes = canChangeProfileNodes;
        }

        public void Sync<T>(List<T> existing, List<T> needed) where T : ProfileSegment
        {
            if (needed == null)
            {
                // A null needed list counts as empty, so every existing segment is removed
                // together with its beams.
                needed = new List<T>();
            }

            if (existing.Count > needed.Count)
            {
                // Beams are removed from the document before the segments leave the list. For
                // example, with 5 existing and 3 needed, indexes 3 and 4 go.
                existing.GetRange(needed.Count, existing.Count - needed.Count).ForEach(x =>
                {
                    x.RemoveAllBeams(_doc);
                });
                existing.RemoveRange(needed.Count, existing.Count - needed.Count);
            }
            else if (existing.Count < needed.Count)
            {
                // The appended items are the needed instances themselves, so in the loop below
                // they update from themselves.
                existing.AddRange(needed.GetRange(existing.Count, needed.Count - existing.Count));
            }

            for (var i = 0; i < existing.Count; i++)
            {
                existing[i].UpdateInfo(needed[i], _canChangeProfileNodes);
            }
        }
    }
