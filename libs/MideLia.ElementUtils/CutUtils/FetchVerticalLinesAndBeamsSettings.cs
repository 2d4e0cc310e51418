namespace MideLia.ElementUtils.CutUtils
{
    /// <summary>
    /// Which vertical members of a frame a fetch of vertical lines and beams returns: studs,
    /// king studs, trimmers, cripples, vertical noggings and additional vertical elements.
    /// </summary>
    public class FetchVerticalLinesAndBeamsSettings
    {
        public bool IncludeStuds { get; set; }
        public bool IncludeKingStuds { get; set; }
        public bool IncludeTrimmers { get; set; }
        public bool IncludeCripples { get; set; }
        public bool IncludeVerticalNoggings { get; set; }
        public bool IncludeAdditionalVerticals { get; set; }

        /// <summary>Settings that fetch every kind of vertical member.</summary>
        public static FetchVerticalLinesAndBeamsSettings GetAllVerticalSettings()
        {
            return new FetchVerticalLinesAndBeamsSettings
            {
                IncludeStuds = true,
                IncludeKingStuds = true,
                IncludeTrimmers = true,
                IncludeCripples = true,
                IncludeVerticalNoggings = true,
                IncludeAdditionalVerticals = true
            };
        }
    }
}
