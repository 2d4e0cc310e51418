/*
 * Holds the ridge stud counts for each position, a flag for connected top plates, and two rotation
 * flags used when inserting ridge studs.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
public class InsertRidgeStudsSettings
{
    #region Properties
    public int TopRidgeCount { get; set; }
    public int BottomRidgeCount { get; set; }
    public int TopCrippleRidgeCount { get; set; }
    public int BottomCrippleRidgeCount { get; set; }
    public int TopCornerRidgeCount { get; set; }
    public int BottomCornerRidgeCount { get; set; }
    public int TopCornerCrippleRidgeCount { get; set; }
    public int BottomCornerCrippleRidgeCount { get; set; }
    /// <summary>
    /// This default of true holds for both constructors, since neither one assigns the property.
    /// </summary>
    public bool TopPlatesConnected { get; set; } = true;

    /// <summary>
    /// Leaves every count at zero, which gives the same counts as the constructor called with
    /// false.
    /// </summary>
    public InsertRidgeStudsSettings()
    {
    }

    public bool Rotate180 { get; set; }
    public bool Rotate180Second { get; set; }
    #endregion

    /// <summary>
    /// Each count is assigned from the one set just before it, so all eight counts become 1 when
    /// insertRidgeStuds is true and 0 when it is false. Both rotate flags stay false.
    /// </summary>
    public InsertRidgeStudsSettings(bool insertRidgeStuds)
    {
        if (insertRidgeStuds)
        {
            BottomCornerCrippleRidgeCount = BottomCrippleRidgeCount = 1;
            TopCornerCrippleRidgeCount = BottomCornerCrippleRidgeCount;
            BottomCornerRidgeCount = TopCornerCrippleRidgeCount;
            TopCornerRidgeCount = BottomCornerRidgeCount;
            TopCrippleRidgeCount = TopCornerRidgeCount;
            BottomRidgeCount = TopCrippleRidgeCount;
            TopRidgeCount = BottomRidgeCount;
        }
        else
        {
            BottomCornerCrippleRidgeCount = BottomCrippleRidgeCount = 0;
            TopCornerCrippleRidgeCount = BottomCornerCrippleRidgeCount;
            BottomCornerRidgeCount = TopCornerCrippleRidgeCount;
            TopCornerRidgeCount = BottomCornerRidgeCount;
            TopCrippleRidgeCount = TopCornerRidgeCount;
            BottomRidgeCount = TopCrippleRidgeCount;
            TopRidgeCount = BottomRidgeCount;
        }
    }
}
