using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges
{
    /// <summary>
    /// The studs placed at a ridge of the frame's top (or at a stepped bottom plate): a custom join
    /// block whose items are the ridge studs, with the ridge placing settings.
    /// </summary>
    public class RidgeBlock
    {
        public CustomConnectionBase Block { get; set; } = new CustomConnectionBase();

        public RidgeBlockSettings BlockSettings { get; set; } = new RidgeBlockSettings();
    }
}
