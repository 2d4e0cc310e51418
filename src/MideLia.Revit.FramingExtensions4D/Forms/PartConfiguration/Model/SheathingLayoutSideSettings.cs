namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    /// <summary>
    /// The layouts of the first and second layer on one side of the frame.
    /// </summary>
    public class SheathingLayoutSideSettings
    {
        public SheathingLayout FirstLayer { get; set; } = new SheathingLayout();

        public SheathingLayout SecondLayer { get; set; } = new SheathingLayout();
    }
}
