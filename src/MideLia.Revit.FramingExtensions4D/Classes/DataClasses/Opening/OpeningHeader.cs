using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// The header over an opening (or the top support header above it): the segment along the
    /// opening top the header members are placed on, the kind of header and how it follows the
    /// host's slope.
    /// </summary>
    public class OpeningHeader
    {
        [XmlIgnore]
        public double FrameHostSlope { get; set; }

        public OpeningHeaderType HeaderType { get; set; }

        public TopFrameOpeningSegment TopSegment { get; set; }

        public bool IsSkylightLike { get; set; }

        public bool RotateBySlope { get; set; } = true;

        public OpeningHeader()
        {
        }

        /// <summary>
        /// A header on the given curve; without a curve the segment is made empty and its curve
        /// is set later.
        /// </summary>
        public OpeningHeader(Curve curve, FamilySymbol framingSymbol)
        {
            if (curve != null)
            {
                TopSegment = new TopFrameOpeningSegment(curve, framingSymbol);
            }
            else
            {
                TopSegment = new TopFrameOpeningSegment
                {
                    ProfileCurve = new ProfileCurve(),
                    UID = Guid.NewGuid().ToString()
                };
            }
        }

        public List<FamilyInstance> GetAllBeams(Document doc, bool getHeaderBraceBeams = true)
        {
            var beams = new List<FamilyInstance>();
            try
            {
                if (TopSegment != null && TopSegment.ProfileCurve != null)
                {
                    beams.AddRange(TopSegment.GetAllBeams(doc, getHeaderBraceBeams));
                }
            }
            catch
            {
            }

            return beams;
        }

        /// <summary>
        /// True when header members are placed in the document.
        /// </summary>
        public bool HeaderExists(Document doc)
        {
            return GetAllBeams(doc).Any();
        }

        /// <summary>
        /// Direction across a single header segment in the frame plane.
        /// </summary>
        public XYZ GetVectorOfSingleHeaderSegment(XYZ frameNormal)
        {
            try
            {
                return TopSegment.ProfileCurve.GetVector().CrossProduct(frameNormal);
            }
            catch
            {
                return null;
            }
        }

        public void RefreshB(Document doc)
        {
            try
            {
                if (TopSegment != null && TopSegment.ProfileCurve != null)
                {
                    TopSegment.ProfileCurve.RefreshB(doc);
                }
            }
            catch
            {
            }
        }
    }
}
