using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update;
using MideLia.Revit.FramingExtensions4D.Forms;

namespace MideLia.Revit.FramingExtensions4D.Classes.Commands
{
    /// <summary>
    /// Frame Settings (job 8): the settings of one item of a picked host's frame (a frame end, a T
    /// connection, the bracing or a brace group), which the user chooses, in the framing
    /// configuration window (MainWindow with that item's DefaultFrameInfoWPF and the mark settings
    /// of the frame's configuration type under Marks), with the tool state set for the host and the
    /// item's frame; OK writes them back into the item, saves the marks and updates the frame.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class FrameSettingsCommand : FramingCommandBase
    {
        protected override string Caption => "Frame Settings";

        protected override Result Run(UIDocument uiDoc, ref string message)
        {
            Document doc = uiDoc.Document;
            // A picked element that is not a wall, floor or roof holds no frame.
            FramingHost frameHost = PickFrameHosts(uiDoc, "Select a framed wall").FirstOrDefault();
            var items = new List<Tuple<string, TotalFrame, object>>();
            foreach (TotalFrame frame in frameHost == null ? new List<TotalFrame>() : TotalFrameUtils.GetTotalFramesFromElement(frameHost.DirectFrameHost))
            {
                items.AddRange(frame.SideSegments.Select((x, i) => Tuple.Create($"Frame end {i + 1} ({x.JoinType})", frame, (object)x)));
                items.AddRange((frame.TJoinsManger?.TJoins ?? new List<TJoinInfo>()).Select((x, i) => Tuple.Create($"T connection {i + 1}", frame, (object)x)));
                if (frame.BracingManager?.BracingSettings != null)
                {
                    items.Add(Tuple.Create("Bracing", frame, (object)frame.BracingManager.BracingSettings));
                }
                items.AddRange((frame.BracingGroupManager?.Groups ?? new List<BraceGroup>()).Select((x, i) => Tuple.Create($"Brace group {i + 1}", frame, (object)x)));
            }
            if (items.Count == 0)
            {
                message = "The picked element holds no frame.";
                return Result.Failed;
            }

            int chosen = ChooseItem(items.Select(x => x.Item1).ToList());
            if (chosen < 0)
            {
                return Result.Cancelled;
            }
            var types = new BeamTypesCahce();
            types.Fill(doc, BuiltInCategory.OST_StructuralFraming);
            TotalFrame chosenFrame = items[chosen].Item2;
            SetToolState(frameHost, chosenFrame.GetDefaultFrameInfo());
            if (!ShowWindow(doc, types, chosenFrame, items[chosen].Item3))
            {
                return Result.Cancelled;
            }
            return FramingUpdater.GetUpdaterForFrame(frameHost, chosenFrame).UpdateFrame(chosenFrame) ? Result.Cancelled : Result.Succeeded;
        }

        /// <summary>
        /// Asks which item to edit: a task dialog offers four command links, so with more items it
        /// shows three a page and "More items" for the next page. Returns the item's index, or -1
        /// when the user cancels.
        /// </summary>
        private int ChooseItem(List<string> names)
        {
            for (var first = 0; ; first += 3)
            {
                var dialog = new TaskDialog(Caption)
                {
                    MainInstruction = "Which item of the frame do you want to edit?",
                    CommonButtons = TaskDialogCommonButtons.Cancel
                };
                bool more = names.Count - first > 4;
                int shown = more ? 3 : names.Count - first;
                for (var i = 0; i < shown; i++)
                {
                    dialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink1 + i, names[first + i]);
                }
                if (more)
                {
                    dialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink4, "More items");
                }
                int index = (int)dialog.Show() - (int)TaskDialogResult.CommandLink1;
                if (index >= 0 && index < shown)
                {
                    return first + index;
                }
                if (!more || index != shown)
                {
                    return -1;
                }
            }
        }

        /// <summary>
        /// Opens the item in the window, each kind with its write-back mode (frame end 4, T
        /// connection 3, bracing 787, brace group 88), and writes it back and saves the marks on OK.
        /// Kept apart, and not inlined, so that the command type loads where WPF doesn't.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool ShowWindow(Document doc, BeamTypesCahce types, TotalFrame frame, object item)
        {
            var window = new MainWindow();
            FrameHostType ft = GLOBAL_STATE.FRAME_HOST_TYPE;
            if (item is EndFrameSegment end)
            {
                window.WPF = new DefaultFrameInfoWPF(end, frame, doc, 4, window, types, ft);
            }
            else if (item is TJoinInfo tJoin)
            {
                window.WPF = new DefaultFrameInfoWPF(tJoin, frame, doc, 3, window, types, ft);
            }
            else if (item is BracingInfo bracing)
            {
                window.WPF = new DefaultFrameInfoWPF(bracing, frame, doc, 787, window, types, ft);
            }
            else
            {
                window.WPF = new DefaultFrameInfoWPF((BraceGroup)item, frame, doc, 88, window, types, ft, FormShowReason.ModifyInstanceConfiguration);
            }
            window.configurationControl.configGrid.Visibility = Visibility.Collapsed;
            window.BindCurrentConfig(null, GLOBAL_STATE.GetCurrentStructuralMaterialType(), frame.CommonWallFrameInfo.Filter, null, frame.GetConfigurationType());
            if (window.ShowDialog() != true)
            {
                return false;
            }
            window.WPF.Persist(doc);
            PersistMarks(window);
            return true;
        }
    }
}
