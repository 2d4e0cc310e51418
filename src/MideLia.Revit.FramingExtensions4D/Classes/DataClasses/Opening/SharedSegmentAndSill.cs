using System;
using Autodesk.Revit.DB;
using MideLia.GeometryAnalyzer.ValueObjects;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// A sill under one opening, or under a segment shared by joined openings, with what is needed
    /// to frame it: its custom settings, the frame directions and the width of the framed layer.
    /// </summary>
    public class SharedSegmentAndSill
    {
        public SharedSegmentAndSill()
        {
        }

        /// <summary>
        /// The sill of a single opening, framed after the opening's configuration.
        /// </summary>
        public SharedSegmentAndSill(FrameOpening fOpening, Document doc, FrameVectorBase fv, double currentLayerWidth)
        {
            Uid = fOpening.OpeningInfo?.OpeningUID ?? Guid.NewGuid().ToString();
            Sill = fOpening.OpeningSill;
            if (fOpening.OpeningSettings != null)
            {
                SillSettings = new OpeningHorizontalElementSettings(fOpening.OpeningSettings.CustomSillType);
            }
            Doc = doc;
            Fv = fv;
            CurrentLayerWidth = currentLayerWidth;
        }

        public string Uid { get; set; }

        public SharedOpeningSegmentWithInBetweens SharedSegment { get; set; }

        public OpeningSill Sill { get; set; }

        public OpeningHorizontalElementSettings SillSettings { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public Document Doc { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public FrameVectorBase Fv { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public double CurrentLayerWidth { get; set; }

        /// <summary>
        /// True when the sill is of the custom type and has its custom connection.
        /// </summary>
        public bool IsCustom()
        {
            return Sill != null && Sill.SillType == OpeningSillType.CustomSillType
                                && SillSettings?.CustomConnection != null;
        }

        public void SetSillSettings(OpeningHorizontalElementSettings settings)
        {
            SillSettings = settings;
        }
    }
}
