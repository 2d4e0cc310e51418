namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Model
{
    /// <summary>
    /// Placement of the dimension lines of a configuration, in feet on paper scaled by the view:
    /// the first line sits FirstLineOffset away from the elements, each further parallel line
    /// LineSpacing further out. With AddCornerTextNotes each line gets a note naming its rule.
    /// </summary>
    public class MeasurementSettings
    {
        public MeasurementSettings()
        {
            FirstLineOffset = 0.03;
            LineSpacing = 0.025;
        }

        public double FirstLineOffset { get; set; }

        public double LineSpacing { get; set; }

        public bool AddCornerTextNotes { get; set; }
    }
}
