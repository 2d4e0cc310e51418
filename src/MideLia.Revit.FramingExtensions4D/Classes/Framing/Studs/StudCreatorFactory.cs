using MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    /// <summary>
    /// Makes the creator that places the studs of a frame being framed.
    /// </summary>
    public static class StudCreatorFactory
    {
        public static IStudsCreator Create(WallFramingManager frameManager, FrameBoxes frameBoxes)
        {
            return new StudsCreator(frameManager, frameBoxes);
        }
    }
}
