namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.VerticalHoles
{
    /// <summary>
    /// One vertical hole (or detail) placed in a frame: the segment its members were created on.
    /// </summary>
    public class VerticalHoleInstance
    {
        public VerticalFrameSegment CreatedSegment { get; set; }
    }
}
