/*
 * Frames the core layer of each picked host. Where the layer is already framed, FrameActionUtils
 * chooses the action, and frameActionForAll goes to each call by ref, so a choice can carry over
 * to later hosts. The configuration is the one the host type links to this layer, or the current
 * default when it links none. The tool state is set before any action runs. Update passes the
 * existing frame to FramingUpdater. The two reframe actions remove the old frame and then fall
 * through to WallFramingManager. A true result from UpdateFrame or FrameWall ends the command as
 * Cancelled, and the base class then rolls back its transaction.
 */
using System.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using MideLia.CompoundStructureExtensions.Classes;
using MideLia.CompoundStructureExtensions.Utilities;
using MideLia.ElementUtils;
using MideLia.Revit.FramingExtensions4D.Classes.Actions;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.Framing;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update;
using MideLia.Revit.FramingExtensions4D.Classes.Selection;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;

namespace MideLia.Revit.FramingExtensions4D.Classes.Commands
{
    /// <summary>
    /// Job 1: frames the core layer of the picked hosts with the framing configuration the host
    /// type links to the layer (the default configuration when it links none), setting the tool
    /// state for the host and the frame's configuration. A host framed before is updated,
    /// reframed or skipped as FrameActionUtils decides (asking the user); the framing splits the
    /// sheathing parts where the settings ask for it.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class FrameCommand : FramingCommandBase
    {
        protected override string Caption => "Frame";

        protected override Result Run(UIDocument uiDoc, ref string message)
        {
            var frameActionForAll = FrameAction.PromtToSelectAction;
            foreach (FramingHost frameHost in PickFrameHosts(uiDoc, "Select the walls to frame"))
            {
                CompoundStructureLayerInfo layer = frameHost.ParentHost.GetCoreLayer(true);
                // A host without a core layer is passed over with no message.
                if (layer == null)
                {
                    continue;
                }
                FrameAction action = FrameActionUtils.PreProccessFrameHost(frameHost, layer, out WallAndFrames layerFrames, ref frameActionForAll);
                // The first existing frame of the layer, or null when there is none; it is
                // dereferenced only for Update and DeleteAndReframe.
                TotalFrame framed = layerFrames?.Frames.FirstOrDefault();
                // Any null along the chain (no link info, no match in the config for this layer,
                // no stored configuration) ends at GetCurrentConfig.
                DefaultFrameInfo configuration = WallPlusConfigRepository.GetCachedConfigurationsRepository(true).GetConfiguration(
                        HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(frameHost.ParentHost.GetHostObjectType())
                            ?.FindInConfig(frameHost.Document, layer))
                    ?? DefaultConfigurationName.GetCurrentConfig();
                // Update sets the tool from the existing frame's own configuration, so a steel
                // frame is updated with the steel tool. Fresh framing uses the looked-up
                // configuration.
                SetToolState(frameHost, action == FrameAction.Update ? framed.GetDefaultFrameInfo() : configuration);
                switch (action)
                {
                    case FrameAction.Skip:
                    case FrameAction.SkipAll:
                        continue;
                    case FrameAction.Update:
                        // True stops the whole command. False moves on to the next host without
                        // reframing this one.
                        if (FramingUpdater.GetUpdaterForFrame(frameHost, framed).UpdateFrame(framed))
                        {
                            return Result.Cancelled;
                        }
                        continue;
                    case FrameAction.DeleteAndReframe:
                        // The old frame is deleted from the document and removed from the host
                        // before the framing below runs.
                        new FrameDeleter(frameHost.Document).Delete(framed);
                        framed.DeleteFrameFrom(frameHost);
                        break;
                    case FrameAction.ClearAndReFrame:
                        // Clears the host's stored frame entity instead of deleting a single
                        // frame.
                        TotalFrameUtils.DeleteEntity(frameHost);
                        break;
                }
                var manager = new WallFramingManager(frameHost, layer, configuration);
                // True stops the loop, so later hosts are not framed.
                if (manager.FrameWall())
                {
                    return Result.Cancelled;
                }
            }
            return Result.Succeeded;
        }
    }
}
