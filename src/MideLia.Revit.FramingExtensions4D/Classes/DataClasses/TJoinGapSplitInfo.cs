namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// A split caused by the gap a T-joining wall leaves in the layer.
    /// </summary>
    public class TJoinGapSplitInfo : StudsSplitsPlateInfo
    {
    }
}
