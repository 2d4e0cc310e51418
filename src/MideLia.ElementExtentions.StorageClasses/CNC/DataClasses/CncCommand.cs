namespace MideLia.ElementExtentions.StorageClasses.CNC.DataClasses
{
    /// <summary>
    /// The kind of machine command a CncCommandInfo carries. None is the zero value, so an unset
    /// command reads as None.
    /// </summary>
    public enum CncCommand
    {
        None,
        Nailing,
        Drilling,
        Milling,
        Marking
    }
}
