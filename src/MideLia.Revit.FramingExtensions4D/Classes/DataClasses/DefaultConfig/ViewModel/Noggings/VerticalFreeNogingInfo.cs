using MideLia.Revit.FramingExtensions4D.Classes.Mark;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// Noggings standing upright that are placed freely (not only between two horizontal
    /// members); stored as their own kind so a configuration keeps them apart from the vertical
    /// noggings.
    /// </summary>
    public class VerticalFreeNogingInfo : NoggingInfo
    {
        public VerticalFreeNogingInfo()
        {
            StudsType = StudType.VerticalFreeNoggingStud;
        }

        /// <summary>
        /// A copy of the nogging settings as free vertical noggings.
        /// </summary>
        public VerticalFreeNogingInfo(NoggingInfo from) : base(from)
        {
            StudsType = StudType.VerticalFreeNoggingStud;
        }

        /// <summary>
        /// A copy of the settings; with keepStudType the stud type of the source is kept, else it
        /// becomes the free vertical nogging stud.
        /// </summary>
        public VerticalFreeNogingInfo(VerticalFreeNogingInfo from, bool keepStudType) : base(from)
        {
            if (!keepStudType || from == null)
            {
                StudsType = StudType.VerticalFreeNoggingStud;
            }
        }
    }
}
