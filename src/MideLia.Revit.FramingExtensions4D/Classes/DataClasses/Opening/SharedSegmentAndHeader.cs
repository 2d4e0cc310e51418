using System;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// A header with the top support header above it. For a single opening both are the
    /// opening's own, framed after the opening's configuration.
    /// </summary>
    public class SharedSegmentAndHeader : SharedSegmentAndHeaderSimple
    {
        public SharedSegmentAndHeader()
        {
        }

        public SharedSegmentAndHeader(FrameOpening fOpening, Document doc, TotalFrame frame)
        {
            Uid = fOpening.OpeningInfo?.OpeningUID ?? Guid.NewGuid().ToString();
            Header = fOpening.OpeningHeader;
            TopSupportHeader = fOpening.TopSupportHeader;
            var settings = fOpening.OpeningSettings;
            if (settings != null)
            {
                HeaderSettings = new OpeningHorizontalElementSettings(settings.CustommHeaderType);
                // The top support header can't be of the custom type: it is framed with the custom
                // connection only when its own header type lays members (none by default).
                if (TopSupportHeader != null && OpeningHeaderTypeUtils.GetMemberCount(TopSupportHeader.HeaderType) > 0)
                {
                    TopSupportHeaderSettings = new OpeningHorizontalElementSettings(settings.CustommTopSupportHeaderType);
                }
            }
            Doc = doc;
            Fv = frame.CommonWallFrameInfo.FrameV;
            CurrentLayerWidth = frame.GetCurrentLayerWidth();
        }

        public OpeningHeader TopSupportHeader { get; set; }

        public OpeningHorizontalElementSettings TopSupportHeaderSettings { get; set; }
    }
}
