using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    /// <summary>
    /// What a custom join is for: a frame end join (F, L, T...) or the members of one kind (stud
    /// type) at an opening, drawn in a direction, with or without extendable ends. The identity
    /// picks the folder the join's configurations are kept in and the positions its items may
    /// take.
    /// </summary>
    public class CustomJoinTypeIdentity
    {
        public CustomJoinTypeIdentity()
        {
        }

        /// <summary>
        /// A frame end join of the connection type.
        /// </summary>
        public CustomJoinTypeIdentity(WallJoinType connectionType, bool extendEndsEnabled)
        {
            ConnectionType = connectionType;
            ExtendEndsEnabled = extendEndsEnabled;
            IsFrameEndJoin = true;
            StudType = StudType.WallEndStud;
        }

        /// <summary>
        /// The members of the stud type.
        /// </summary>
        public CustomJoinTypeIdentity(StudType studType, CustomJoinDrawDirection drawDirection, bool extendEndsEnabled,
            FrameOpeningType openingType, bool isJoinedBottomTrimmer)
        {
            StudType = studType;
            DrawDirection = drawDirection;
            ExtendEndsEnabled = extendEndsEnabled;
            OpeningType = openingType;
            IsJoinedBottomTrimmerIdentity = isJoinedBottomTrimmer;
        }

        public CustomJoinTypeIdentity(CustomJoinTypeIdentity from)
        {
            if (from == null)
            {
                return;
            }
            ConnectionType = from.ConnectionType;
            StudType = from.StudType;
            DrawDirection = from.DrawDirection;
            ExtendEndsEnabled = from.ExtendEndsEnabled;
            OpeningType = from.OpeningType;
            IsJoinedBottomTrimmerIdentity = from.IsJoinedBottomTrimmerIdentity;
            IsFrameEndJoin = from.IsFrameEndJoin;
            DrawLikeStudValue = from.DrawLikeStudValue;
        }

        public WallJoinType ConnectionType { get; set; } = WallJoinType.F;

        public StudType StudType { get; set; } = StudType.WallEndStud;

        public CustomJoinDrawDirection DrawDirection { get; set; }

        public bool ExtendEndsEnabled { get; set; }

        public FrameOpeningType OpeningType { get; set; }

        public bool IsJoinedBottomTrimmerIdentity { get; set; }

        /// <summary>
        /// True for a join at a frame end (made from a connection type).
        /// </summary>
        public bool IsFrameEndJoin { get; set; }

        /// <summary>
        /// Members of a nogging join that are drawn (previewed) like studs.
        /// </summary>
        public bool DrawLikeStudValue { get; set; }

        public bool DrawLikeStud()
        {
            return DrawLikeStudValue;
        }

        public bool IsCustomHeadersSills()
        {
            return !IsFrameEndJoin && (StudType == StudType.HeaderStud || StudType == StudType.SillStud
                                       || StudType == StudType.TopSupportHeaderStud);
        }

        public bool IsKing()
        {
            return !IsFrameEndJoin && StudType == StudType.KingStud;
        }

        public bool IsTrimmer()
        {
            return !IsFrameEndJoin && StudType == StudType.TrimmerStud;
        }

        public bool IsSimpleTopBottomTrimmer()
        {
            return !IsFrameEndJoin && !IsJoinedBottomTrimmerIdentity
                   && (StudType == StudType.TopTrimmerStud || StudType == StudType.BottomTrimmerStud);
        }

        public bool IsJoinedBottomTrimmer()
        {
            return !IsFrameEndJoin && IsJoinedBottomTrimmerIdentity && StudType == StudType.BottomTrimmerStud;
        }

        public bool IsVerticalAdditional()
        {
            return !IsFrameEndJoin && StudType == StudType.VerAdditionalElementStud;
        }

        /// <summary>
        /// Cripples at a stepped ridge, placed like studs.
        /// </summary>
        public bool IsCrippleRidgePlacesAsStud()
        {
            return !IsFrameEndJoin && StudType == StudType.TopCrippleRidgeStud;
        }

        public bool IsRidge()
        {
            return !IsFrameEndJoin && StudType == StudType.RidgeStud;
        }

        /// <summary>
        /// Ridges have two predefined item positions: the higher and the lower side.
        /// </summary>
        public bool IsRidgeLikeWithTwoPredefinedPositions()
        {
            return IsRidge();
        }

        public bool IsStud()
        {
            return !IsFrameEndJoin && StudType == StudType.VerticalStud;
        }

        public bool IsPlate()
        {
            return !IsFrameEndJoin && (StudType == StudType.TopStud || StudType == StudType.BottomStud
                                       || StudType == StudType.TopCover || StudType == StudType.BottomPad);
        }

        public bool IsNogging()
        {
            return !IsFrameEndJoin && (StudType == StudType.NoggingStud || StudType == StudType.NoggingStud2
                                       || StudType == StudType.VerticalNoggingStud || StudType == StudType.VerticalFreeNoggingStud
                                       || StudType == StudType.HorAdditionalElementStud);
        }
    }
}
