using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Split;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Frame;
using MideLia.Utilities.SerializationUtils;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    /// <summary>
    /// One segment of a top or bottom plate profile: its curve with the beams placed on it, the
    /// links to the profile nodes at its ends, its pitch and length, and the end data (flanges,
    /// slopes, miter planes, joins) that the plate updaters read when they place the beams.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(TopProfileSegment))]
    [XmlInclude(typeof(BottomProfileSegment))]
    [XmlInclude(typeof(FrameOpeningSegment))]
    public class ProfileSegment : Intersect.IntersectableObjectBase, IAdditionalSettings
    {
        private const double AngleTolerance = 1e-6;

        public ProfileSegment()
        {
        }

        public ProfileCurve ProfileCurve { get; set; }

        /// <summary>
        /// Temporary tag of the pass that built the segment; never stored with the frame.
        /// </summary>
        [XmlIgnore]
        public string TMP_TAG { get; set; }

        public int Number { get; set; }

        public FrameSide Side { get; set; }

        public string UID { get; set; }

        /// <summary>
        /// UID of the profile node at the left (start) end of the segment.
        /// </summary>
        public string LeftNodeUID { get; set; }

        /// <summary>
        /// UID of the profile node at the right (end) end of the segment.
        /// </summary>
        public string RightNodeUID { get; set; }

        public double Length { get; set; }

        public double LengthDrop { get; set; }

        /// <summary>
        /// Angle of the segment to the frame's horizontal, measured about the frame plane normal.
        /// </summary>
        public double Pitch { get; set; }

        /// <summary>
        /// Angle of the segment to the frame's horizontal, measured about the world Z axis.
        /// </summary>
        public double PitchOnZPlane { get; set; }

        /// <summary>
        /// Slope of an attached roof or wall top above the segment (0 when the plate stays level).
        /// </summary>
        public double RoofSlope { get; set; }

        public double StartEndAngle { get; set; }

        /// <summary>
        /// The whole (not cut by openings) segment this segment is a piece of.
        /// </summary>
        public ProfileSegment UnCutSegment { get; set; }

        public bool PlaceUncutSegment { get; set; }

        public SegmentSplits Splits { get; set; }

        public double SlopeP0 { get; set; }
        public double SlopeP1 { get; set; }
        public double SlopeP0onZPlane { get; set; }
        public double SlopeP1onZPlane { get; set; }

        public double StartFlange { get; set; }
        public double EndFlange { get; set; }
        public StartFlangeType StartFlangeType { get; set; }
        public StartFlangeType EndFlangeType { get; set; }

        public bool StartIsCuttedByOpening { get; set; }
        public bool EndIsCuttedByOpening { get; set; }
        public bool StartIsCuttedFlange { get; set; }
        public bool EndIsCuttedByFlange { get; set; }

        public bool IsEndLeft { get; set; }
        public bool IsEndRight { get; set; }
        public bool IsTConnectionStart { get; set; }
        public bool IsTConnectionEnd { get; set; }

        public double LengthenAnalyticalLines0 { get; set; }
        public double LengthenAnalyticalLines1 { get; set; }

        public VJoinData VJoinData { get; set; } = new VJoinData();

        /// <summary>
        /// Persisted settings of the segment (e.g. lengthen distances of split frame ends).
        /// </summary>
        public SerializableDictionary<string, object> Settings { get; set; }

        [XmlIgnore]
        public Dictionary<string, object> AdditionalSettings { get; set; }

        [XmlIgnore]
        public EndLengthen LeftLengthen { get; set; }

        [XmlIgnore]
        public EndLengthen RightLengthen { get; set; }

        /// <summary>
        /// Plane of the face the segment lies on (set when the profile joins a sloped face).
        /// </summary>
        [XmlIgnore]
        public EndLengthen CurveFacePlane { get; set; }

        [XmlIgnore]
        public FamilyInstance JoinsToOnStart { get; set; }

        [XmlIgnore]
        public FamilyInstance JoinsToOnEnd { get; set; }

        /// <summary>
        /// The node at the segment's left end, looked up by its UID; null when the segment has no
        /// left node.
        /// </summary>
        public ProfileNode GetLeftNode(Func<string, ProfileNode> nodeSearch)
        {
            if (nodeSearch == null || string.IsNullOrWhiteSpace(LeftNodeUID))
            {
                return null;
            }
            return nodeSearch(LeftNodeUID);
        }

        public ProfileNode GetRightNode(Func<string, ProfileNode> nodeSearch)
        {
            if (nodeSearch == null || string.IsNullOrWhiteSpace(RightNodeUID))
            {
                return null;
            }
            return nodeSearch(RightNodeUID);
        }

        /// <summary>
        /// The pitch in the plane the plate really lies in: a plate rotated by the slope (and every
        /// plate of a frame standing upright) lies in the frame plane, so its pitch is the profile
        /// pitch; an upright plate of a sloped frame lies in plan, so its pitch is taken about Z.
        /// </summary>
        public double GetRealPitch(bool rotateBySlope, XYZ frameBottomToTop)
        {
            if (rotateBySlope || frameBottomToTop == null)
            {
                return Pitch;
            }
            if (frameBottomToTop.Normalize().IsAlmostEqualTo(XYZ.BasisZ))
            {
                return Pitch;
            }
            return PitchOnZPlane;
        }

        /// <summary>
        /// True for a pitch of 90 or 270 degrees (also -90), i.e. a segment that stands upright.
        /// </summary>
        public static bool CurrentPitchIsPerpendicular(double pitch)
        {
            double p = NormalizeAngle(pitch);
            return Math.Abs(p - Math.PI / 2) < AngleTolerance || Math.Abs(p - 3 * Math.PI / 2) < AngleTolerance;
        }

        /// <summary>
        /// True for a pitch of 0, 180 or 360 degrees, i.e. a segment along the frame's horizontal.
        /// </summary>
        public static bool CurrentPitchIsColinear(double pitch)
        {
            double p = NormalizeAngle(pitch);
            return p < AngleTolerance || Math.Abs(p - Math.PI) < AngleTolerance || Math.Abs(p - 2 * Math.PI) < AngleTolerance;
        }

        private static double NormalizeAngle(double angle)
        {
            double twoPi = 2 * Math.PI;
            double a = angle % twoPi;
            if (a < 0)
            {
                a += twoPi;
            }
            return a;
        }

        public List<FamilyInstance> GetAllBeams(Document doc, bool getHeaderBraceBeams = true)
        {
            if (ProfileCurve == null)
            {
                return new List<FamilyInstance>();
            }
            return ProfileCurve.GetAllBeams(doc, getHeaderBraceBeams);
        }

        public bool RemoveAllBeams(Document doc)
        {
            if (ProfileCurve == null)
            {
                return false;
            }
            bool hadBeams = ProfileCurve.HasFramingBeams();
            ProfileCurve.RemoveAllBeams(doc);
            return hadBeams;
        }

        /// <summary>
        /// Makes the segment hold exactly neededCount framing beams: extra ones are removed from
        /// the document, missing ones are made by createDefaultBeam.
        /// </summary>
        public void InitializeSegment(int neededCount, Document doc, Action<ProfileSegment, int> createDefaultBeam)
        {
            ProfileSegmentUtils.InitializeSegment(this, neededCount, doc, createDefaultBeam);
        }

        /// <summary>
        /// Takes the geometry and calculated data of the needed (freshly calculated) segment, keeping
        /// this segment's UID and placed beams; the node links are taken only when allowed.
        /// </summary>
        public void UpdateInfo(ProfileSegment needed, bool canChangeProfileNodes)
        {
            if (needed == null)
            {
                return;
            }
            if (needed.ProfileCurve != null)
            {
                if (ProfileCurve == null)
                {
                    ProfileCurve = new ProfileCurve();
                }
                Curve curve = needed.ProfileCurve.GetCurve();
                if (curve != null)
                {
                    ProfileCurve.SetCurve(curve);
                }
                if (ProfileCurve.FramingBeamsMngr == null)
                {
                    ProfileCurve.FramingBeamsMngr = needed.ProfileCurve.FramingBeamsMngr;
                }
            }
            Number = needed.Number;
            Side = needed.Side;
            Length = needed.Length;
            LengthDrop = needed.LengthDrop;
            Pitch = needed.Pitch;
            PitchOnZPlane = needed.PitchOnZPlane;
            RoofSlope = needed.RoofSlope;
            StartEndAngle = needed.StartEndAngle;
            SlopeP0 = needed.SlopeP0;
            SlopeP1 = needed.SlopeP1;
            SlopeP0onZPlane = needed.SlopeP0onZPlane;
            SlopeP1onZPlane = needed.SlopeP1onZPlane;
            StartFlange = needed.StartFlange;
            EndFlange = needed.EndFlange;
            StartFlangeType = needed.StartFlangeType;
            EndFlangeType = needed.EndFlangeType;
            StartIsCuttedByOpening = needed.StartIsCuttedByOpening;
            EndIsCuttedByOpening = needed.EndIsCuttedByOpening;
            StartIsCuttedFlange = needed.StartIsCuttedFlange;
            EndIsCuttedByFlange = needed.EndIsCuttedByFlange;
            IsEndLeft = needed.IsEndLeft;
            IsEndRight = needed.IsEndRight;
            IsTConnectionStart = needed.IsTConnectionStart;
            IsTConnectionEnd = needed.IsTConnectionEnd;
            LengthenAnalyticalLines0 = needed.LengthenAnalyticalLines0;
            LengthenAnalyticalLines1 = needed.LengthenAnalyticalLines1;
            LeftLengthen = needed.LeftLengthen;
            RightLengthen = needed.RightLengthen;
            CurveFacePlane = needed.CurveFacePlane;
            JoinsToOnStart = needed.JoinsToOnStart;
            JoinsToOnEnd = needed.JoinsToOnEnd;
            UnCutSegment = needed.UnCutSegment;
            PlaceUncutSegment = needed.PlaceUncutSegment;
            if (needed.VJoinData != null)
            {
                if (VJoinData == null)
                {
                    VJoinData = new VJoinData();
                }
                VJoinData.SetStart(needed.VJoinData.Start);
                VJoinData.SetEnd(needed.VJoinData.End);
            }
            if (needed.Settings != null)
            {
                Settings = needed.Settings;
            }
            if (needed.AdditionalSettings != null)
            {
                AdditionalSettings = new Dictionary<string, object>(needed.AdditionalSettings);
            }
            if (canChangeProfileNodes)
            {
                LeftNodeUID = needed.LeftNodeUID;
                RightNodeUID = needed.RightNodeUID;
            }
        }

        public bool HasSetting(string key)
        {
            if (Settings == null)
            {
                Settings = new SerializableDictionary<string, object>();
                return false;
            }
            return Settings.ContainsKey(key);
        }

        public bool GetSetting<T>(string key, out T value)
        {
            value = default(T);
            if (HasSetting(key) && Settings[key] is T typed)
            {
                value = typed;
                return true;
            }
            return false;
        }

        public void SetSetting<T>(string key, T value)
        {
            HasSetting(key);
            Settings[key] = value;
        }

        public void RemoveSetting(string key)
        {
            if (HasSetting(key))
            {
                Settings.Remove(key);
            }
        }
    }
}
