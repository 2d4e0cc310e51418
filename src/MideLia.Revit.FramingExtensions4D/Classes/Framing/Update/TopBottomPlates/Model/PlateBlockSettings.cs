using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model
{
    /// <summary>
    /// How the plates of a block are placed: turned by the slope of the frame or not, how many
    /// of the bottom plates run uncut through openings, and how they are cut where they meet.
    /// </summary>
    public class PlateBlockSettings
    {
        public bool DoNotRotateBySlope { get; set; }

        public int CountOfUncutPlatesThroughOpening { get; set; }

        public BridgingCutType CutType { get; set; }
    }
}
