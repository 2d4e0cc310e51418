using System.Collections.Generic;
using MideLia.Revit.Extentions.Calculate.Intersections;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    /// <summary>
    /// Brings the bottom profile nodes of the frame (and the ridges placed at them) in line with
    /// the nodes of the needed bottom profile: a node still needed (the same kind and number) keeps
    /// the members of its ridge, which the ridge stud update then moves; the ridge members of a
    /// node no longer needed are deleted. The frame takes the needed nodes.
    /// </summary>
    public class BottomRidgeUpdater : RidgeUpdaterBase
    {
        public BottomRidgeUpdater(WallFramingManager frameManager, List<OrientedXYZBox> openingBoxes)
            : base(frameManager, openingBoxes)
        {
        }

        public void UpdateProfileNodes(List<BottomProfileNode> current, List<BottomProfileNode> needed)
        {
            _frame.BottomProfileNodes = SyncProfileNodes(current, needed);
        }
    }
}
