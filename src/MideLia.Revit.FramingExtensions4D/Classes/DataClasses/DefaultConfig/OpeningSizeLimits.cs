using System.Collections.Generic;
using System.Linq;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// Openings smaller than these sizes are not framed.
    /// </summary>
    public class OpeningSizeLimits
    {
        public double MinWidth { get; set; }

        public double MinHeight { get; set; }

        /// <summary>
        /// The openings at least as wide and as high as the limits (null stays null).
        /// </summary>
        public List<FrameOpening> Filter(List<FrameOpening> openings)
        {
            return openings?.Where(x => x?.OpeningInfo == null
                                        || x.OpeningInfo.Width >= MinWidth && x.OpeningInfo.Height >= MinHeight)
                .ToList();
        }
    }
}
