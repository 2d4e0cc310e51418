/*
 * Undoes per-element deletion marks on the frames of hosts chosen by the user and rebuilds each
 * frame. For every frame, the DeleteThisElement setting is cleared from its framing beams and the
 * frame's updater then rebuilds it. A true update result stops the loop and returns Cancelled.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Selection;

using Autodesk.Revit.UI;
using MideLia.CollectionExtensions;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update;
using MideLia.Revit.FramingExtensions4D.Classes.Services.Search;
using System.Linq;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Services
{
    public class DeletedStudRestoreService
    {
      
        public static Result PromtToRestoreDeletedStuds(UIDocument uiDoc)
        {
            var framedHost =
                FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiDoc.Document, uiDoc, string.Empty);
            foreach (var wallWithFrame in framedHost)
            {
                foreach (var frame in wallWithFrame.Frames)
                {
                    ClearDeletedSetting(frame);

                    // The update runs here regardless of short-update mode, so the cleared marks
                    // take effect at once.
                    var result = FramingUpdater.GetUpdaterForFrame(wallWithFrame.FrameHost, frame).UpdateFrame(frame, true);
                    if (result)
                    {
                        return Result.Cancelled;
                    }
                }
            }

            return Result.Succeeded;
        }
        /// <summary>
        /// Clears the mark from beams of the vertical segment groups, cripple segments, nogging
        /// segments and the ridges of top and bottom profile nodes, in that order. The first two
        /// steps are unguarded, so an exception there propagates to the caller and aborts the
        /// command. Each later step is wrapped, so a failure skips only that group of beams.
        /// </summary>
        private static void ClearDeletedSetting(TotalFrame frame)
        {
            frame.VerticalSegmentGroups.SelectMany(x=>x.Segments.SelectMany(y=>y.ProfileCurve.GetAllFramingBeams())).ForEachExt(x => x.RemoveSetting("DeleteThisElement"));//true vertical
            frame.GetAllCrippleManagers().SelectMany(x => x.GetAllSegments().SelectMany(y => y.ProfileCurve.GetAllFramingBeams())).ForEachExt(x => x.RemoveSetting("DeleteThisElement"));//vertical cripple

            try
            {
                frame.GetNoggingManagers().SelectMany(x => x.GetAllSegments().SelectMany(y => y.ProfileCurve.GetAllFramingBeams())).ForEachExt(x => x.RemoveSetting("DeleteThisElement"));
            }
            catch
            {
                //ignore
            }
            try
            {
                // Nodes without a ridge are filtered out before their beams are collected.
                frame.TopProfileNodes.Select(x => x.Ridge).Where(x => x != null)
                    .SelectMany(x => x.ProfileCurve.GetAllFramingBeams())
                    .ForEachExt(x => x.RemoveSetting("DeleteThisElement"));

            }
            catch
            {
                //ignore
            }
            try
            {
                frame.BottomProfileNodes.Select(x => x.Ridge).Where(x => x != null)
                    .SelectMany(x => x.ProfileCurve.GetAllFramingBeams())
                    .ForEachExt(x => x.RemoveSetting("DeleteThisElement"));

            }
            catch
            {
                //ignore
            }
        }
    }
}
