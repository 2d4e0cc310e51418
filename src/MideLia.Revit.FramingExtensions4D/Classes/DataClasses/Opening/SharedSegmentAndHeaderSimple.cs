using Autodesk.Revit.DB;
using MideLia.GeometryAnalyzer.ValueObjects;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// A header over one opening, or over a segment shared by joined openings, with what is needed
    /// to frame it: its custom settings, the frame directions and the width of the framed layer.
    /// </summary>
    public class SharedSegmentAndHeaderSimple
    {
        public SharedSegmentAndHeaderSimple()
        {
        }

        /// <summary>
        /// The top support header of a header pair, as a header of its own.
        /// </summary>
        public SharedSegmentAndHeaderSimple(SharedSegmentAndHeader pair, Document doc, FrameVectorBase fv, double currentLayerWidth)
        {
            Uid = pair.Uid;
            SharedSegment = pair.SharedSegment;
            Header = pair.TopSupportHeader;
            HeaderSettings = pair.TopSupportHeaderSettings;
            Doc = doc;
            Fv = fv;
            CurrentLayerWidth = currentLayerWidth;
        }

        public string Uid { get; set; }

        public SharedOpeningSegmentWithInBetweens SharedSegment { get; set; }

        public OpeningHeader Header { get; set; }

        public OpeningHorizontalElementSettings HeaderSettings { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public Document Doc { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public FrameVectorBase Fv { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public double CurrentLayerWidth { get; set; }

        /// <summary>
        /// True when the header is of the custom type and has its custom connection.
        /// </summary>
        public bool IsCustom()
        {
            return Header != null && Header.HeaderType == OpeningHeaderType.CustomHeaderType
                                  && HeaderSettings?.CustomConnection != null;
        }

        public void SetHeaderSettings(OpeningHorizontalElementSettings settings)
        {
            HeaderSettings = settings;
        }
    }
}
