namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.Update
{
    /// <summary>
    /// The end of a side beam that meets the angled (V) corner, written to the beam's V-join
    /// position parameter: the frame's left side beam joins at its start, the right one at its end.
    /// </summary>
    public enum VJoinPosition
    {
        Start = 1,
        End = 2
    }
}
