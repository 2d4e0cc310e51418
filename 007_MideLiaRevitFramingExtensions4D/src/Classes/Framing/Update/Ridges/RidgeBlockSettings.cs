namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges
{
    /// <summary>
    /// How the studs of a ridge block are placed.
    /// </summary>
    public class RidgeBlockSettings
    {
        /// <summary>
        /// Steel frames: only the highest ridge of the top gets the block.
        /// </summary>
        public bool AllowOnlyOneHighestRidge { get; set; }

        /// <summary>
        /// The ridge studs are turned to face the outside of the frame.
        /// </summary>
        public bool RotateFacingOfStudToOutsideOfFrame { get; set; }
    }
}
