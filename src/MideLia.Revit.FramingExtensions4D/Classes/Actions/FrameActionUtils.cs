/*
 * Decides what to do with a framing host that may already carry stored frames before it is framed.
 * PreProccessFrameHost checks the host's stored frames and returns a FrameAction. When a choice is
 * needed it calls PromptToSelectAnswerFrame and maps the returned button key to an action.
 * FrameHostStructureChanged shows a warning when a stored frame has lost its main layer. The ref
 * argument carries a choice made with the option check box to every later call that shares that
 * variable.
 */
using MideLia.Common.UI;
using MideLia.CompoundStructureExtensions.Classes;
using MideLia.ElementUtils;
using MideLia.Revit.Extentions.Utilities;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Framing;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Globals;
using MideLia.Revit.FramingExtensions4D.Classes.Selection;
using Brite.Controls;
using System.Collections.Generic;
using System.Linq;
using Ac.Mui;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using System.Windows.Forms;
using Ac.ProgressBar;
using MideLia.Utilities;
using AppDomainUtils = MideLia.Utilities.AppDomainUtils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Actions
{
    public static class FrameActionUtils
    {
        /// <summary>
        /// Returns the action for one host and layer. layerFrames is set only when a stored frame
        /// matches csl and prompUser is true. Any exception is swallowed and defaultFrameAction
        /// returned.
        /// </summary>
        public static FrameAction PreProccessFrameHost(FramingHost frameHost, CompoundStructureLayerInfo csl, out WallAndFrames layerFrames, ref FrameAction frameActionForAllConficts, bool prompUser = true, FrameAction defaultFrameAction = FrameAction.Frame)
        {
            layerFrames = null;
            try
            {
                // A host without frame info has nothing to conflict with, so it is simply framed.
                if(!frameHost.HasFrameInfo())
                {
                    return FrameAction.Frame;
                }
                var wallAndFrames = new WallAndFrames(frameHost);
                var frames = frameHost.GetTotalFramesFromElement();
                wallAndFrames.Frames = frames;

                if(frames.Any())
                {
                    var firstFrame = frames[0];
                    // Stored frames naming another element's unique id do not belong to this host,
                    // so the host is cleared and reframed.
                    if (firstFrame.CommonWallFrameInfo.WallUID != frameHost.UniqueId)
                    {
                        return FrameAction.ClearAndReFrame;
                    }

                    if(prompUser)
                    {
                        // A stored frame without a main layer is reported as a changed host
                        // structure, and the host is skipped.
                        if(wallAndFrames.Frames.Any(x => x.LayerInfo.MainLayer == null))
                        {
                            // The progress display is hidden while the modal warning is up and
                            // shown again afterwards.
                            Progress.Hide(false);
                            FrameHostStructureChanged(frameHost);
                            Progress.Show(false);
                            return FrameAction.Skip;
                        }

                        // A null result means this layer has no stored frame, which ends in
                        // defaultFrameAction.
                        var wallAndFrame = wallAndFrames.GetLayerFrame(frameHost.Document, csl);

                        if(wallAndFrame != null)
                        {
                            wallAndFrames.Frames = new List<TotalFrame>();
                            wallAndFrames.AddFrame(wallAndFrame);
                            layerFrames = wallAndFrames;
                            // PromtToSelectAction means no choice is remembered yet. Any other
                            // value is a remembered choice and is returned unchanged below.
                            if(frameActionForAllConficts == FrameAction.PromtToSelectAction)
                            {
                                var useForAllConlicts = false;
                                var frameAction = defaultFrameAction;
                                // Preset resolutions answer without a dialog and leave the ref
                                // value untouched.
                                if(GLOBAL_SETTINGS.ResolveFramingQuestions.HasResolutions())
                                {
                                    return GLOBAL_SETTINGS.ResolveFramingQuestions.ResolveAlreadyFramed();
                                }
                                else
                                {
                                    var result = PromptToSelectAnswerFrame(frameHost, out useForAllConlicts);
                                    // A key not listed keeps defaultFrameAction. Example: the
                                    // Delete button yields DeleteAndReframe, not Delete.
                                    switch(result)
                                    {
                                        case "Skip":
                                            frameAction = FrameAction.Skip;
                                            break;
                                        case "Delete":
                                            frameAction = FrameAction.DeleteAndReframe;
                                            break;
                                        case "Update":
                                            frameAction = FrameAction.Update;
                                            break;
                                    }
                                }
                                // With the box checked, the choice is written back, so later calls
                                // sharing the variable skip the dialog. Example: Update with the
                                // box checked makes each later conflicting host return Update.
                                if(useForAllConlicts)
                                {
                                    frameActionForAllConficts = frameAction;
                                }
                                return frameAction;
                            }
                            return frameActionForAllConficts;
                        }
                    }
                }
                else
                {
                    // A host with frame info but no stored frames has its frame entity deleted,
                    // then gets defaultFrameAction.
                    TotalFrameUtils.DeleteEntity(frameHost);
                }
            }
            catch { }
            // Also reached when prompUser is false, when no frame matches csl, and after any
            // exception.
            return defaultFrameAction;
        }

        public static void FrameHostStructureChanged(FramingHost frameHost)
        {
            MessageBoxUtilities.ShowMessage1(string.Format(FramingLocalizationUtils.GetString("globalMessageStructureOfFrameHostChanged"), frameHost.ParentHost.GetMark(), frameHost.ParentHost.Id, frameHost.ParentHost.GetHostObjectType().Name), MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Returns the chosen button key, Delete, Update or Skip. useForNextConflicts reports the
        /// option check box.
        /// </summary>
        public static string PromptToSelectAnswerFrame(FramingHost frameHost, out bool useForNextConflicts)
        {
            useForNextConflicts = false;
            var caption = FramingLocalizationUtils.GetString("globalMessageSelectFrameHost") + ":\n";

            caption += frameHost.DirectFrameHost.GetFamilyAndTypeName(false) + " , Id - " + frameHost.DirectFrameHost.Id.IntegerValue + "\n" +
           "\n" +
           "is already framed.\n" +
           "\n" +
           "How do You want to proceed?\n";

            // The caller switches on the button keys, not on the labels. The check box starts
            // unchecked because useForNextConflicts was just set to false.
            var optns = new MessageBoxExInfo
            {
                FormOwner = new RevitOwnerWindowHandler(),
                Text = caption,
                Title = AppDomainUtils.ConfigAppDomain.GetComponentDisplayName(),
                Icon = MessageBoxExIcons.Question,
                Buttons = new List<MessageBoxExButton>
                        {
                            new MessageBoxExButton("Delete", "_Delete and Reframe"),
                            new MessageBoxExButton("Update", "_Update Frame"),
                            new MessageBoxExButton("Skip", "_Skip Frame")
                        },
                UseOptionCheck = true,
                OptionCheckValue = useForNextConflicts,
                OptionCheckText = Localization.GetString("globalCaptionUseForNextConflict")
            };

            Progress.Hide(false);
            var result = Brite.Controls.MessageBoxEx.Show(optns);
            // Read after the modal dialog returns, through Value, so it must hold a value by then.
            useForNextConflicts = optns.OptionCheckValue.Value;
            // An empty or whitespace answer counts as Skip and never reaches the caller.
            if(string.IsNullOrWhiteSpace(result))
            {
                result = "Skip";
            }
            Progress.Show(false);
            return result;
        }
    }
}
