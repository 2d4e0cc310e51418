/*
 * Holds the settings for placing diagonal braces in a wall frame: whether braces are inserted, the
 * allowed angle range, offsets from the picked framing, corner-brace slope and placement mode, and
 * how brace members cut neighbouring framing. Instances are plain property bags. BracingManager
 * reads VerticalOffset, HorizontalOffset, IsCornerBrace, CornerBracePlacementType and
 * CornerBraceSlope while computing brace endpoints, and BracingPickedPointInfoUtils reads
 * IsCornerBrace while searching for the end member.
 */
using MideLia.Revit.Extentions.Serialization;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using System;
using System.ComponentModel;
using System.Windows;
using System.Xml.Serialization;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing {
    /// <summary>
    /// Класс содержит информацию о настройках раскоски ребер жесткости.
    /// </summary>
    public class BracingInfo:CommonTypeInfoBase,IRuleParameterExtendedProvider,INotifyPropertyChanged {
        /// <summary>
        /// Field initializers run before this body, so _groupName already holds "Bracing" here.
        /// StudsType is XmlIgnore'd, and XmlSerializer builds objects through this public
        /// parameterless constructor, so a deserialized instance still gets BracingStud rather than
        /// the INVALID field default.
        /// </summary>
        public BracingInfo() {
            GroupName = _groupName;
            StudsType = StudType.BracingStud;
        }
        public bool IsCornerBrace { get; set; }
        public bool IsFrameSupportBrace { get; set; }
        /// <summary>
        /// Read in ApplyBraceOffsets only when IsCornerBrace is set, and in
        /// ApplyBraceOffsetsForSupports always. FixedSlope derives the end's vertical offset from
        /// CornerBraceSlope; any other value shifts the end by VerticalOffset.
        /// </summary>
        public CornerBracePlacementType CornerBracePlacementType { get; set; }
        private bool _useMainTypes = false;
        public bool UseMainTypes {
            get {
                return _useMainTypes;
            }
            set {
                _useMainTypes = value;
            }
        }
        private string _groupName = "Bracing";
        private bool _insertBraces = true;
        private bool _externalSide = true;
        /// <summary>
        /// Angles are in radians, as is CornerBraceSlope below, whose Math.PI/4 default matches
        /// this minimum.
        /// </summary>
        private double _minimumAngle = 0.785398163;//45 degrees
        private double _maximumAngle = 1.134464014;// 65 degrees
        private double _maxSearchDistance = 1;
        private double _cornerBraceSlope = Math.PI/4;
        /// <summary>
        /// Nogging and brace cut behaviour are stored separately, but both default to the bridging
        /// element cutting the members it meets.
        /// </summary>
        private BridgingCutType cutTypeNogging = BridgingCutType.BridgingElementCutsOtherElements;
        public BridgingCutType CutTypeNogging {
            get {
                return cutTypeNogging;
            }

            set {
                cutTypeNogging = value;
            }
        }
        private BridgingCutType cutType = BridgingCutType.BridgingElementCutsOtherElements;
        public BridgingCutType CutType {
            get {
                return cutType;
            }

            set {
                cutType = value;
            }
        }
        public BraceAddPossiton AddToSide { get; set; } = BraceAddPossiton.ToCenter;
        private double _verticalOffset;
        private double _horizontalOffset;
        /// <summary>
        /// For ordinary braces, VerticalOffset moves an endpoint picked on a vertical member up or
        /// down the frame, and HorizontalOffset moves one picked on a horizontal member along it.
        /// For corner braces, ApplyBraceOffsets uses HorizontalOffset for the start on either
        /// member type and VerticalOffset for the end unless FixedSlope is chosen.
        /// </summary>
        public double VerticalOffset {
            get {
                return _verticalOffset;
            }

            set {
                _verticalOffset = value;
            }
        }

        public double HorizontalOffset {
            get {
                return _horizontalOffset;
            }

            set {
                _horizontalOffset = value;
            }
        }

        public double MaxSearchDistance {
            get {
                return _maxSearchDistance;
            }

            set {
                _maxSearchDistance = value;
            }
        }

        public bool InsertBraces {
            get {
                return _insertBraces;
            }

            set {
                _insertBraces = value;
            }
        }
        public bool ExternalSide {
            get {
                return _externalSide;
            }

            set {
                _externalSide = value;
            }
        }

        public double MinimumAngle {
            get {
                return _minimumAngle;
            }

            set {
                _minimumAngle = value;
            }
        }

        public double MaximumAngle {
            get {
                return _maximumAngle;
            }

            set {
                _maximumAngle = value;
            }
        }

        private StudType _studsType = StudType.INVALID;
        [XmlIgnore]
        public StudType StudsType {
            get {
                return _studsType;
            }

            set {
                _studsType = value;
            }
        }

        private bool _cutTopBottomPlates = false;
        public bool CutTopBottomPlates {
            get {
                return _cutTopBottomPlates;
            }

            set {
                _cutTopBottomPlates = value;
            }
        }

        /// <summary>
        /// Fixed-slope placement multiplies the horizontal run by SafeTan of this angle. With a run
        /// of 2 and a tangent of 1 the rise is 2, before any distance to the beam intersection is
        /// added.
        /// </summary>
        public double CornerBraceSlope {
            get {
                return _cornerBraceSlope;
            }

            set {
                _cornerBraceSlope = value;
            }
        }

        public bool BuildInPlace { get; set; } = false;

        /// <summary>
        /// Returns a new instance carrying the field defaults, not a shared or loaded
        /// configuration.
        /// </summary>
        public static BracingInfo GetConfig() {
            return new BracingInfo();
        }
        public event PropertyChangedEventHandler PropertyChanged;
        [XmlIgnore]
        public string TAG { get => "Brace"; set { } }
        public string DisplayName { get;  set; }
    }

}
