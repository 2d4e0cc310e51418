using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    /// <summary>
    /// What a bottom/top profile updater needs to know about the plates of one side of the frame
    /// (plate or pad, top plate or cover): the host, how the plates turn with the slope, how many
    /// members they stack and where they sit.
    /// </summary>
    public class ProfileSideData
    {
        public FrameHostType FrameHostType { get; set; }

        /// <summary>
        /// Slope of the framed host (radians).
        /// </summary>
        public double FrameHostSlope { get; set; }

        /// <summary>
        /// The plates turn with the slope of the profile segment they lie on.
        /// </summary>
        public bool RotateBySlope { get; set; }

        /// <summary>
        /// Members stacked in the plate block.
        /// </summary>
        public int TotalBeamCount { get; set; }

        /// <summary>
        /// How many of the stacked plates run uncut through openings.
        /// </summary>
        public int CountOfUncutPlatesThroughOpening { get; set; }

        /// <summary>
        /// Offset of the plates from the host's profile edge.
        /// </summary>
        public double Offset { get; set; }

        /// <summary>
        /// Height of one member of the plate block, across the profile edge.
        /// </summary>
        public double BeamHeight { get; set; }

        /// <summary>
        /// Width the plate block takes at the side of the profile: all stacked members.
        /// </summary>
        public double SideWidth
        {
            get { return GetTotalHeight(); }
        }

        /// <summary>
        /// Height of the whole plate block: one member's height times the members stacked.
        /// </summary>
        public double GetTotalHeight()
        {
            return BeamHeight * System.Math.Max(0, TotalBeamCount);
        }

        /// <summary>
        /// True when some plates run uncut through openings.
        /// </summary>
        public bool IsUncutByOpeningPlate()
        {
            return CountOfUncutPlatesThroughOpening > 0;
        }
    }
}
