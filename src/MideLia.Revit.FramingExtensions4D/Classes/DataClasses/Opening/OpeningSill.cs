/*
 * Describes the sill of an opening as a single bottom frame segment plus type, skylight and
 * slope-rotation settings. Its helpers collect the segment's beams, refresh its profile and derive
 * a direction from its curve. Each helper checks for or catches a missing segment and then falls
 * back to an empty list, no action or null instead of throwing.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;


namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class OpeningSill
    {
        /// <summary>
        /// Not serialized, so it must be set again after loading.
        /// </summary>
        [XmlIgnore]
        public double FrameHostSlope { get; set; }

        private OpeningSillType _sillType;

        public OpeningSillType SillType
        {
            get => _sillType;
            set => _sillType = value;
        }

        public BottomFrameOpeningSegment BottomSegment { get; set; }

        private bool _isSkylightLike;

        public bool IsSkylightLike
        {
            get => _isSkylightLike;
            set => _isSkylightLike = value;
        }

        /// <summary>
        /// Starts as true unless stored data or a caller sets it otherwise.
        /// </summary>
        private bool _rotateBySlope = true;

        public bool RotateBySlope
        {
            get => _rotateBySlope;
            set => _rotateBySlope = value;
        }

        public OpeningSill()
        {
        }

        public OpeningSill(Curve curve, FamilySymbol framingSymbol)
        {
            BottomSegment = new BottomFrameOpeningSegment(curve, framingSymbol);
        }

        public List<FamilyInstance> GetAllBeams(Document doc, bool getHeaderBraceBeams = true)
        {
            var beams = new List<FamilyInstance>();
            try
            {
                if (BottomSegment != null && BottomSegment.ProfileCurve != null)
                {
                    var beam = BottomSegment.GetAllBeams(doc, getHeaderBraceBeams);
                    beams.AddRange(beam);
                }
            }
            catch
            {
            }

            return beams;
        }

        public void RefreshB(Document doc)
        {
            try
            {
                if (BottomSegment != null && BottomSegment.ProfileCurve != null)
                {
                    BottomSegment.ProfileCurve.RefreshB(doc);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Crosses the sill curve's direction with the frame normal, which gives a vector
        /// perpendicular to both. Returns null when the segment, its curve or the normal is
        /// missing, or when the cross product fails.
        /// </summary>
        public XYZ GetVectorOfSingleSillSegment(XYZ frameNormal)
        {
            try
            {
                var vectorOfSingleSegment = BottomSegment.ProfileCurve.GetVector().CrossProduct(frameNormal);
                return vectorOfSingleSegment;
            }
            catch
            {
                // ignored
            }

            return null;
        }
    }
}
