using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.TrimmerStudManagers;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// The trimmers below the sill of an opening.
    /// </summary>
    public class BottomTrimmerStudManager : TrimmerStudManager
    {
        public BottomTrimmerStudManager()
        {
        }

        public BottomTrimmerStudManager(int count) : base(count)
        {
        }
    }
}
