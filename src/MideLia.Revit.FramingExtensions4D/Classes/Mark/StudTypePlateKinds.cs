namespace MideLia.Revit.FramingExtensions4D.Classes.Mark
{
    /// <summary>
    /// Groups of the horizontal member kinds: plates, covers and pads, and the members that move
    /// with an opening's header or sill.
    /// </summary>
    public static class StudTypePlateKinds
    {
        public static bool IsTopOrBottomPlate(this StudType studType)
        {
            return studType == StudType.TopStud || studType == StudType.BottomStud;
        }

        public static bool IsTopCoverOrBottomPad(this StudType studType)
        {
            return studType == StudType.TopCover || studType == StudType.BottomPad;
        }

        public static bool IsBottomPlateOrBottomPad(this StudType studType)
        {
            return studType == StudType.BottomStud || studType == StudType.BottomPad;
        }

        /// <summary>
        /// The horizontal members over an opening: the header, the header frame and the top
        /// support header.
        /// </summary>
        public static bool IsHeaderLikeStud(this StudType studType)
        {
            return studType == StudType.HeaderStud || studType == StudType.HeaderFrameStud
                   || studType == StudType.HeaderFrameBottom || studType == StudType.TopSupportHeaderStud;
        }

        /// <summary>
        /// The horizontal members under an opening: the sill and the sill frame.
        /// </summary>
        public static bool IsSillLikeStud(this StudType studType)
        {
            return studType == StudType.SillStud || studType == StudType.SillFrameStud || studType == StudType.SillFrameBottom;
        }
    }
}
