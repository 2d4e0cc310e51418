namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Details
{
    /// <summary>
    /// How the details placed on a frame relate to it; stored with the frame.
    /// </summary>
    public class FrameDetailsIdentity
    {
        /// <summary>When set, updating the frame updates its details too.</summary>
        public bool UpdateDetailsWithFrameUpdate { get; set; }
    }
}
