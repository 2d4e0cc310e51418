/*
 * Trimmer kinds for an opening, each named after the two members it runs between. The Description
 * captions say Plate where the member names say Frame.
 */
using System.ComponentModel;

namespace MideLia.Revit.FramingExtensions4D.Frame.FrameElements.Opening
{
    public enum TrimmerType
    {
        /// <summary>
        /// Values are set explicitly from 1 to 10 and no member is 0, so default(TrimmerType),
        /// which is 0, matches no named value.
        /// </summary>
        [Description("Bottom Plate to Header")]
        BottomFrameToHeader = 1,

        [Description("Sill to Header")]
        SillToHeader = 2,

        [Description("Sill to Top Plate")]
        SillToTopFrame = 3,

        [Description("Bottom Plate to Sill")]
        BottomFrameToSill = 4,

        [Description("Bottom Plate to Top Plate")]
        BottomFrameToTopFrame = 5,

        [Description("Header to Top Plate")]
        HeaderToTopFrame = 6,

        [Description("Splitted Sill to Header")]
        SplittedSillToHeader = 7,

        [Description("Splitted Sill to Splitted Header")]
        SplittedSillToSplittedHeader = 8,

        [Description("Bottom Plate to Top Plate Support")]
        BottomFrameToTopSupportHeader = 9,

        [Description("Sill to Splitted Header")]
        SillToSplittedHeader = 10,
    }
}
