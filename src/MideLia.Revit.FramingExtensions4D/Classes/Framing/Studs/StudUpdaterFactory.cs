using MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    /// <summary>
    /// Makes the updater that refits a framed frame's studs to a new layout.
    /// </summary>
    public static class StudUpdaterFactory
    {
        public static IStudsUpdater Create(WallFramingManager frameManager, FrameBoxes frameBoxes)
        {
            return new StudsUpdater(frameManager, frameBoxes);
        }
    }
}
