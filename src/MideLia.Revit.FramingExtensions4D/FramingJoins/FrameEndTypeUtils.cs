namespace MideLia.Revit.FramingExtensions4D.FramingJoins
{
    /// <summary>
    /// Frame end type helpers. FrameConfigurationInfo imports this class with a `using static` line;
    /// the one helper it calls (FrameEndType.IsCustomJoin) resolves to FrameEndTypeExtensions in its
    /// own namespace, so this class holds no member.
    /// </summary>
    public static class FrameEndTypeUtils
    {
    }
}
