namespace MideLia.Revit.FramingExtensions4D.Classes.Intersect
{
    /// <summary>
    /// The base of the frame objects a plane or line is intersected with (the profile segments of
    /// the plates), so a search can return any of them.
    /// </summary>
    public abstract class IntersectableObjectBase
    {
    }
}
