using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges
{
    /// <summary>
    /// The members placed at a ridge (a peak of the frame's profile, or a stepped plate): a custom
    /// join block whose items are the ridge studs, with the ridge placing settings.
    /// </summary>
    public class RidgeBlock
    {
        public CustomConnectionBase Block { get; set; } = new CustomConnectionBase();

        public RidgeBlockSettings BlockSettings { get; set; } = new RidgeBlockSettings();
    }
}
