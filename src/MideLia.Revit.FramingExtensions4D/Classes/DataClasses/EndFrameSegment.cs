/*
 * Describes one end of a vertical frame where it meets another wall, holding the wall join type,
 * the end type and a rotatable connection configuration. InitConnectionConfig picks that
 * configuration from the default wall frame settings by join type. Custom-join ends can then
 * resolve their framing family symbol, and side stud offsets are derived from
 * AngleBetweenConnectingWalls through GetAngleT. Most methods catch every exception and fall back
 * to a default result: 0, null or false, or the configuration left unchanged.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Frame;
using MideLia.Revit.FramingExtensions4D.FramingJoins;
using MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Utilities;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class EndFrameSegment : VerticalFrameSegment
    {
        /// <summary>
        /// Non-null from construction, so the offset methods have a configuration to read even
        /// before InitConnectionConfig, which replaces it only with a non-null pick.
        /// </summary>
        private RotatableConnectionBase _connectionConfig = new RotatableConnectionBase();
        /// <summary>
        /// Combined with PI in GetAngleT, so it is handled there as radians.
        /// </summary>
        private double _angleBetweenConnectingWalls;

        private bool _rotate180;

        private FrameEndType _endType;
        private WallJoinType _joinType;
        private FrameEndPreviousSheathingState _previousSheathingState;
        private bool _isFSplitedEndAndFlippedToOpposite;

        public VJoinData VJoinData { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsInTriangleEnd;

        [System.Xml.Serialization.XmlIgnore]
        public string ThisElementUidDeletedThisFrameEndBeams = "";


        public EndFrameSegment()
        {
        }


        /// <summary>
        /// Curve, number, side and symbol go to the base segment; unless given, the end type is
        /// _1Y0X, the join is L and VJoinData stays null.
        /// </summary>
        public EndFrameSegment(Curve curve, int number, Frame.FrameSide side, FamilySymbol framingSymbol, 
            FrameEndType endType = FrameEndType._1Y0X, WallJoinType joinType = WallJoinType.L, 
            VJoinData vJoinData = null) : base(curve, number, side, framingSymbol)
        {
            _joinType = joinType;
            _endType = endType;
            VJoinData = vJoinData;
        }

        /// <summary>
        /// Номер стороны торцевого сегмента, 0 или 1, левая или правая сторона
        /// </summary>
        /// <returns></returns>
        public int GetWallEnd(Wall wall)
        {
            // Starts at 0, which is also the answer when the wall or ProfileCurve is null or
            // anything throws.
            int result = 0;
            try
            {
                if (wall != null)
                {
                    Curve wallLocationCurve = wall.GetLocationCurveCurve();
                    if (ProfileCurve != null)
                    {
                        var profilestartPoint = ProfileCurve.GetStartPoint();

                        // Compares the profile start with both ends of the wall's location curve.
                        // For a wall from (0,0) to (10,0) and a profile start at (9,0), the
                        // distances are 9 and 1, so the result is 1; equal distances also give 1.
                        if ((CurveUtils.GetEndPoint(wallLocationCurve, 0).DistanceTo(profilestartPoint) <
                            CurveUtils.GetEndPoint(wallLocationCurve, 1).DistanceTo(profilestartPoint)))
                        {
                            result = 0;
                        }
                        else
                        {
                            result = 1;
                        }
                    }
                }
            }
            catch
            {

            }
            return result;
        }

        /// <summary>
        /// Same lookup, with the left-to-right dimension discarded.
        /// </summary>
        public FamilySymbol GetWallEndFramingSymbol(
            WallJoinType wallJoinType, Document doc, HostObjectProfileInLayer frameHostProfile, TotalFrame frame)
        {
            double dummy;
            return GetWallEndFramingSymbol(wallJoinType, doc, frameHostProfile, frame, out dummy);
        }

        /// <summary>
        /// Uses this segment's own ConnectionConfig and EndType.
        /// </summary>
        public FamilySymbol GetWallEndFramingSymbol(
            WallJoinType wallJoinType, Document doc, HostObjectProfileInLayer frameHostProfile, TotalFrame totalFrame, 
            out double dimensionInLeftToRightAxis)
        {
            return GetWallEndFramingSymbol(ConnectionConfig, EndType, wallJoinType, doc, frameHostProfile, totalFrame,
                out dimensionInLeftToRightAxis);
        }
        /// <summary>
        /// Only a custom-join end type yields a symbol; any other end type, or any exception,
        /// returns null with the dimension left at 0.
        /// </summary>
        public static FamilySymbol GetWallEndFramingSymbol(
            RotatableConnectionBase connectionConfig, FrameEndType endType, WallJoinType wallJoinType, Document doc,
            HostObjectProfileInLayer frameHostProfile, TotalFrame totalFrame, out double dimensionInLeftToRightAxis)
        {
            dimensionInLeftToRightAxis = 0;
            try
            { 
                bool isWoodLog = totalFrame.GetDefaultFrameInfo().DefaultCommonFramingSettings.ConfigType == DefaultConfig.Config.ConfigurationType.WoodLog;
                if (endType.IsCustomJoin())
                {
                    double layerThickness = 0;
                    if (frameHostProfile != null)
                    {
                        // The layer width comes from the host profile when one is given, otherwise
                        // from the frame's LayerInfo; the first symbol of the custom definition is
                        // chosen for that thickness.
                        layerThickness = frameHostProfile.GetCurrentLayerWidth();
                    }
                    else
                    {
                        layerThickness = totalFrame.LayerInfo.GetCurrentLayerWidth();
                    }
                    var fs = connectionConfig.CustomConnection.Definition.GetFirstSymbol(doc, layerThickness);
                    try
                    {
                        // The dimension is measured from the first item of the custom definition;
                        // if this fails, the symbol is still returned and the dimension stays 0.
                        dimensionInLeftToRightAxis =
                            GetDimensionInLeftToRightAxis(fs, connectionConfig.CustomConnection.Definition.Items.First().JoinItemDefinition.Rotate90);
                    }
                    catch
                    {

                    }
                    return fs;
                }
            }
            catch
            {

            }
            return null;
        }

        private static double GetDimensionInLeftToRightAxis(FamilySymbol fs, bool rotate90)
        {
            // A 90-degree rotation swaps the axes, so H lies along left-to-right instead of B.
            if (rotate90)
            {
                return FramingBeamUtils.GetH(fs); 
            }
            return FramingBeamUtils.GetB(fs);
        }

        public FamilySymbol GetWallEndFramingSymbol(Document doc, HostObjectProfileInLayer frameHostProfile, TotalFrame frame)
        {
            // Passes the segment's own JoinType.
            return GetWallEndFramingSymbol(this.JoinType, doc, frameHostProfile, frame);       
        }

        internal bool IsEmptyWallEndConfig()
        {
            try
            {
                // Empty means an end type of _0Y0X or _0Y0XMetal, or a custom join whose
                // definition has zero beams; an exception gives false.
                return EndType == FrameEndType._0Y0X ||
                       EndType == FrameEndType._0Y0XMetal ||
                       IsCustomJoin() && this.ConnectionConfig.CustomConnection.Definition.GetTotalBeamCount() == 0;
            }
            catch
            {

            }
            return false;
        }

        public void InitConnectionConfig(DefaultWallFrameInfo defaultWallFrameInfo)
        {
            try 
            {
                // On failure the previous ConnectionConfig is kept, since a null pick is never
                // assigned.
                var picked = PickConnectionConfig(defaultWallFrameInfo, this.JoinType);
                if (picked != null)
                {
                    this.ConnectionConfig = picked;
                }
            }
            catch
            {

            }
        }

        public static RotatableConnectionBase PickConnectionConfig(DefaultWallFrameInfo defaultWallFrameInfo, WallJoinType joinType)
        {
            RotatableConnectionBase result = null;
            try
            {
                // Wraps the default configuration in a new RotatableConnectionBase; if that
                // throws, null is returned.
                result = new RotatableConnectionBase(PickConnectionConfigFromDefaultConfiguration(defaultWallFrameInfo, joinType));
            }
            catch
            {

            }
            return result;
        }

        public static RotatableConnectionBase PickConnectionConfigFromDefaultConfiguration(DefaultWallFrameInfo defaultWallFrameInfo, WallJoinType joinType)
        {
            RotatableConnectionBase config = null;
            try
            {
                // Checked in this order: L, LI, any V join, any T join, and every other join type
                // falls to the F configuration.
                if (joinType == WallJoinType.L)
                {
                    config = defaultWallFrameInfo.LConnectionConfig;
                }
                else if (joinType == WallJoinType.LI)
                {
                    config = defaultWallFrameInfo.LConnectionConfigInternal;
                }
                else if (joinType.IsVJoin())
                {
                    config = defaultWallFrameInfo.GetVConnectionConfig(joinType);
                }
                else if (joinType.IsTJoin())
                {
                    config = defaultWallFrameInfo.TConnectionConfig;
                }
                else
                {
                    config = defaultWallFrameInfo.GetFConnectionConfig(joinType);
                }
            }
            catch
            {

            }
            return config;
        }

        internal bool IsTriangle()
        {
            return IsInTriangleEnd;
        }

        public double GetSideStudOffset()
        {
            double result = 0;
            double t = GetAngleT();
            // The result is the sum of a connection-angle part (divided by |tan t|) and a
            // bisecting part (divided by |sin t|), each applied only when its flag is set and t is
            // not a multiple of PI, where both functions are zero. For walls at PI/2, t is 3PI/4:
            // |tan t| is 1, so the first part is unchanged, and |sin t| is about 0.707, so the
            // bisecting offset grows by about 1.414 times.
            if (ConnectionConfig.RecalculateSideStudOffsetByConnectionAngle && !(t % System.Math.PI).IsDoublesEqual(0))
            {

                // At t = PI/2 (walls in line, angle PI), tan is huge, so this part comes out near
                // 0.
                result += ConnectionConfig.SideStudOffset / Math.Abs(System.Math.Tan(t));
            }
            else
            {
                result += ConnectionConfig.SideStudOffset;
            }
            if (ConnectionConfig.RecalculateeSideStudEndOffsetByBisectionAngle && !(t % System.Math.PI).IsDoublesEqual(0))
            {

                result += ConnectionConfig.SideStudOffsetBisecting / Math.Abs(System.Math.Sin(t));
            }
            else
            {
                result += ConnectionConfig.SideStudOffsetBisecting;
            }
            return result;
        }

        public double GetSideStudOffsetSecond()
        {
            double result = 0;
            double t = GetAngleT();
            // Same structure as GetSideStudOffset, using the "Second" offsets and flags.
            if (ConnectionConfig.RecalculateSideStudOffsetSecondByConnectionAngle && !(t % System.Math.PI).IsDoublesEqual(0))
            {

                result += ConnectionConfig.SideStudOffsetSecond / Math.Abs(System.Math.Tan(t));
            }
            else
            {
                result += ConnectionConfig.SideStudOffsetSecond;
            }
            if (ConnectionConfig.RecalculateeSideStudEndOffsetSecondByBisectionAngle && !(t % System.Math.PI).IsDoublesEqual(0))
            {

                result += ConnectionConfig.SideStudOffsetSecondBisecting / Math.Abs(System.Math.Sin(t));
            }
            else
            {
                result += ConnectionConfig.SideStudOffsetSecondBisecting;
            }
            return result;
        }

        public double GetAngleT()
        {
            // Simplifies to PI - A/2, for example A = PI/2 gives 3PI/4 and A = PI gives PI/2.
            double result = (System.Math.PI * 2 - AngleBetweenConnectingWalls / 2 * 2) / 2;
            return result;
        }

        public double AngleBetweenConnectingWalls
        {
            get => this._angleBetweenConnectingWalls; set => this._angleBetweenConnectingWalls = value;
        }

        public RotatableConnectionBase ConnectionConfig { get => _connectionConfig; set => _connectionConfig = value; }
        public FrameEndType EndType { get => _endType; set => _endType = value; }
        public WallJoinType JoinType { get => _joinType; set => _joinType = value; } 
        public bool Rotate180 { get => _rotate180; set => _rotate180 = value; }
        public FrameEndPreviousSheathingState PreviousSheathingState { get => _previousSheathingState; set => _previousSheathingState = value; }
        public bool IsFSplitedEndAndFlippedToOpposite { get => _isFSplitedEndAndFlippedToOpposite; set => _isFSplitedEndAndFlippedToOpposite = value; }

        // A method that indicates whether the object currently is a custom joint or a standard joint
        public bool IsCustomJoin()
        {
            // Delegates to the FrameEndType extension of the same name.
            return EndType.IsCustomJoin();
        }
    }
}
