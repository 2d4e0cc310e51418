using MideLia.Revit.FramingExtensions4D.Classes.Framing;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal
{
    /// <summary>
    /// The short update of one horizontal additional element group after its settings changed:
    /// only the group's rows are placed again, not the whole frame, and the frame is stored.
    /// </summary>
    public static class AdditionalHorizontalElementModify
    {
        public static void UpdateSingleHorAdditionalGroup(FramingUpdater updateManager, AdditionalElementCreateData group, TotalFrame frame, FramingHost frameHost)
        {
            var frameManager = WallFramingManager.GetFrameManager(frameHost, frame);
            new AdditionalHorizontalGroupUpdater(updateManager).UpdateGroup(group, frame, frameManager, frameManager.GetOpeningBoxes());
            frame.PersistOn(frameHost, frame.LayerInfo.MainLayer, false);
        }
    }
}
