namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// How a frame end is built: the name counts the members across (Y) and along (X, Z) the end;
    /// CustomJoin takes the members of a custom connection.
    /// </summary>
    public enum FrameEndType
    {
        _1Y0X,
        _0Y0X,
        _0Y0X0Z,
        _0Y0XMetal,
        _2YSDDD0XSpecial,
        CustomJoin
    }
}
