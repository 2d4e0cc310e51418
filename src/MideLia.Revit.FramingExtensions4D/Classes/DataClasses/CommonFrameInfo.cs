using System;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Frame;
using SerializableXyz = MideLia.Revit.Extentions.Serialization.XYZ;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// What one frame keeps about its host and its stud layout: the host (by UID), the frame
    /// directions on it, its slope, the top and bottom offsets, the first and last stud gaps and
    /// the stud spacing, and the tool settings and type filter the frame was made with.
    /// </summary>
    [Serializable]
    public class CommonFrameInfo
    {
        private const double Tolerance = 1e-9;

        private FrameVectors _frameV;
        private SerializableXyz _startToEndDirection;

        public CommonFrameInfo()
        {
            FrameHostType = GLOBAL_STATE.FRAME_HOST_TYPE;
        }

        /// <summary>
        /// UniqueId of the framed element.
        /// </summary>
        public string WallUID { get; set; }

        public FrameHostType FrameHostType { get; set; }

        public string InitialConfigurationName { get; set; }

        public ToolsSettings ToolsSettings { get; set; }

        public TypesFilter Filter { get; set; }

        /// <summary>
        /// The frame directions on the host; taken from the host (in the current document) until
        /// set.
        /// </summary>
        [XmlIgnore]
        public FrameVectors FrameV
        {
            get
            {
                if (_frameV == null && !string.IsNullOrWhiteSpace(WallUID) && GLOBAL_SETTINGS.DocumentStatic != null)
                {
                    _frameV = GetFrameHost(GLOBAL_SETTINGS.DocumentStatic)?.Fv;
                }
                return _frameV;
            }
            set => _frameV = value;
        }

        /// <summary>
        /// Direction from the frame's start to its end (its left to right direction unless set).
        /// </summary>
        public SerializableXyz StartToEndDirection
        {
            get
            {
                if (_startToEndDirection == null && FrameV?.LeftToRight != null)
                {
                    _startToEndDirection = new SerializableXyz(FrameV.LeftToRight);
                }
                return _startToEndDirection;
            }
            set => _startToEndDirection = value;
        }

        [XmlIgnore]
        public SerializableXyz EndToStartDirection =>
            StartToEndDirection == null ? null : new SerializableXyz(StartToEndDirection.GetXYZ().Negate());

        public SerializableXyz TopProfileCenterPoint { get; set; }

        public double TopProfileCenterPointDistanceFromStart { get; set; }

        /// <summary>
        /// Slope of the framed host: 0 for a wall, the pitch of the frame plane for a floor or roof.
        /// </summary>
        public double FrameHostSlope
        {
            get
            {
                XYZ normal = FrameV?.Normal;
                if (normal == null || FrameHostType == FrameHostType.WallFrame)
                {
                    return 0;
                }
                double z = Math.Min(1.0, Math.Abs(normal.Normalize().Z));
                return Math.Acos(z);
            }
        }

        public double TopOffset { get; set; }
        public double BottomOffset { get; set; }
        public double TopSlopedOffset { get; set; }
        public double BottomSlopedOffset { get; set; }
        public bool TopOffsetIsNotOnFramePlane { get; set; }
        public bool BottomOffsetIsNotOnFramePlane { get; set; }
        public bool TopSlopedOffsetIsNotOnFramePlane { get; set; }
        public bool BottomSlopedOffsetIsNotOnFramePlane { get; set; }

        /// <summary>
        /// Gap from the frame's left end to the first stud.
        /// </summary>
        public double DGL1 { get; set; }

        /// <summary>
        /// Gap from the frame's right end to the last stud.
        /// </summary>
        public double DGR1 { get; set; }

        /// <summary>
        /// Stud spacing.
        /// </summary>
        public double SPLM { get; set; }

        /// <summary>
        /// The first (or last, after the spacing type) gap the layout starts from.
        /// </summary>
        public double Spacing { get; set; }

        public SpacingType StudSpacingType { get; set; }

        public bool SameStartEndOffset { get; set; }

        public bool StudOnCenterIsRequiredByAllign { get; set; }

        public FramingHost GetFrameHost(Document doc)
        {
            if (doc == null || string.IsNullOrWhiteSpace(WallUID))
            {
                return null;
            }
            Element element = doc.GetElement(WallUID);
            return element == null ? null : new FramingHost(element);
        }

        public void SetDGLR(FrameSide side, double value)
        {
            if (side == FrameSide.Left)
            {
                DGL1 = value;
            }
            else
            {
                DGR1 = value;
            }
        }

        /// <summary>
        /// The last gap after the studs laid from the left at SPLM: what remains of the frame width
        /// after both side offsets and the first gap (a whole spacing when nothing remains). Free
        /// gaps at both ends (FreeBoth, as an alignment by two studs sets them) are kept as given.
        /// </summary>
        public void RecalculateDGR1(double frameWidth, double leftOffset, double rightOffset,
            HostObjectProfileInLayer hostProfile, bool allowFirstLastSpacingBiggerThenStudSpacing)
        {
            if (StudSpacingType == SpacingType.FreeBoth)
            {
                return;
            }
            double dgr1 = RecalculateDglrFromSpacing(frameWidth - leftOffset - rightOffset - DGL1, SPLM, false,
                allowFirstLastSpacingBiggerThenStudSpacing);
            DGR1 = Math.Abs(dgr1) < Tolerance ? SPLM : dgr1;
        }

        /// <summary>
        /// The gap left at the end of a run of the given length laid out at the stud spacing. An
        /// exact fit gives a whole spacing when the run starts the layout (wholeSpacingWhenExact),
        /// else 0. When gaps bigger than the spacing are allowed, a gap shorter than half a spacing
        /// is joined with the spacing next to it.
        /// Example: 2300 at 600 gives 500; 2450 at 600 gives 50, or 650 when bigger gaps are allowed.
        /// </summary>
        public static double RecalculateDglrFromSpacing(double length, double studSpacing, bool wholeSpacingWhenExact,
            bool allowFirstLastSpacingBiggerThenStudSpacing)
        {
            if (studSpacing <= Tolerance || length <= Tolerance)
            {
                return Math.Max(0, length);
            }
            double rest = length - Math.Floor(length / studSpacing + Tolerance) * studSpacing;
            if (rest < 1e-6 || Math.Abs(rest - studSpacing) < 1e-6)
            {
                return wholeSpacingWhenExact ? studSpacing : 0;
            }
            if (allowFirstLastSpacingBiggerThenStudSpacing && rest < studSpacing / 2 && length > studSpacing)
            {
                return rest + studSpacing;
            }
            return rest;
        }

        /// <summary>
        /// The frame info with the stud layout of the defaults. The host data (host, directions,
        /// offsets, configuration name) is kept when asked; tool settings and filter come from the
        /// defaults where the frame has none. A saved configuration gives the frame its name.
        /// </summary>
        public static CommonFrameInfo ApplyDefaults(CommonFrameInfo current, DefaultFrameInfo defaults, bool keepHostData)
        {
            var result = new CommonFrameInfo();
            if (current != null && keepHostData)
            {
                result.WallUID = current.WallUID;
                result.FrameHostType = current.FrameHostType;
                result.InitialConfigurationName = current.InitialConfigurationName;
                result._frameV = current._frameV;
                result._startToEndDirection = current._startToEndDirection;
                result.TopProfileCenterPoint = current.TopProfileCenterPoint;
                result.TopProfileCenterPointDistanceFromStart = current.TopProfileCenterPointDistanceFromStart;
                result.TopOffset = current.TopOffset;
                result.BottomOffset = current.BottomOffset;
                result.TopSlopedOffset = current.TopSlopedOffset;
                result.BottomSlopedOffset = current.BottomSlopedOffset;
                result.TopOffsetIsNotOnFramePlane = current.TopOffsetIsNotOnFramePlane;
                result.BottomOffsetIsNotOnFramePlane = current.BottomOffsetIsNotOnFramePlane;
                result.TopSlopedOffsetIsNotOnFramePlane = current.TopSlopedOffsetIsNotOnFramePlane;
                result.BottomSlopedOffsetIsNotOnFramePlane = current.BottomSlopedOffsetIsNotOnFramePlane;
                result.StudOnCenterIsRequiredByAllign = current.StudOnCenterIsRequiredByAllign;
                result.ToolsSettings = current.ToolsSettings;
                result.Filter = current.Filter;
            }
            if (defaults != null)
            {
                result.InitialConfigurationName = (defaults as FrameConfigurationInfo)?.ConfigurationName ?? result.InitialConfigurationName;
                var studs = defaults.DefaultVerticalStudsInfo;
                if (studs != null)
                {
                    result.DGL1 = studs.DGL1;
                    result.DGR1 = studs.DGR1;
                    result.SPLM = studs.SPLM;
                    result.Spacing = studs.Spacing;
                    result.StudSpacingType = studs.StudSpacingType;
                    result.SameStartEndOffset = studs.SameStartEndOffset;
                }
                if (result.ToolsSettings == null)
                {
                    result.ToolsSettings = defaults.DefaultWallFrame?.ToolsSettings;
                }
                if (result.Filter == null)
                {
                    result.Filter = defaults.DefaultWallFrame?.Filter;
                }
            }
            return result;
        }
    }
}
