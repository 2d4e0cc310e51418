/*
 * Removes all copied framing elements from the frames of hosts chosen by the user. For each frame,
 * the copied elements are first deleted from the document and the repository is replaced with an
 * empty one. The frame is then persisted and, unless short-update mode is on, updated.
 */
using System.Collections.Generic;
using MideLia.Revit.FramingExtensions4D.Classes.Selection;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.External;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update;
namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Services
{
    public class DeleteCopiedElementService
    {
        public static Result PromptToRestoreDeletedStuds(UIDocument uiDoc)
        {
          List<WallAndFrames> framedHost =
                FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiDoc.Document, uiDoc, string.Empty);
            foreach (var wallWithFrame in framedHost)
            {
                foreach (var frame in wallWithFrame.Frames)
                {
                    // Frames without external additional elements are left untouched and are not
                    // updated.
                    if (frame.ExternalAdditionalFrameElements != null)
                    {
                        // Deletion runs before the repository is reset, because the repository
                        // still lists the elements that FrameDeleter removes.
                        FrameDeleter.Delete<FamilyInstance>(frame.ExternalAdditionalFrameElements.CopiedFrameElements, uiDoc.Document);
                        frame.ExternalAdditionalFrameElements.CopiedFrameElements = new CopiedFrameElementsRepository();
                        frame.PersistOn(wallWithFrame.FrameHost, frame.LayerInfo.MainLayer, false);
                        if (!GLOBAL_SETTINGS.UseShortUpdateWerePossible)
                        {
                            var result = FramingUpdater.GetUpdaterForFrame(wallWithFrame.FrameHost, frame)
                                .UpdateFrame(frame, true);
                            // A true result stops at this frame and returns Cancelled. Frames
                            // already handled keep their changes.
                            if (result)
                            {
                                return Result.Cancelled;
                            }
                        }
                    }
                }
            }


            return Result.Succeeded;
        }
    }
}
