namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges
{
    /// <summary>
    /// How the members of a ridge block are placed (read for the steel tool): only at the highest
    /// ridge of the profile, and turned so their face looks out of the frame.
    /// </summary>
    public class RidgeBlockSettings
    {
        public bool AllowOnlyOneHighestRidge { get; set; }

        public bool RotateFacingOfStudToOutsideOfFrame { get; set; }
    }
}
