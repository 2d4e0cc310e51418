namespace MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes
{
    /// <summary>
    /// How the connecting host meets the host it joins at a T-join: it stops at the host (T), or
    /// hosts meet from both sides so the join is a cross.
    /// </summary>
    public enum TJoinConnectionType
    {
        T,
        Cross
    }
}
