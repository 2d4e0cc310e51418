/*
 * Holds the distances by which an opening is offset on each side: plain top, bottom, left and
 * right, plus sloped top and bottom, with each top and bottom value paired with a flag marking it
 * as not on the frame plane. The copy constructor duplicates all ten values. OffsetInfo extends
 * the type with a recalculation flag that XML serialization skips, so that flag is lost on a save
 * and reload.
 */
using System.Xml.Serialization;
using MideLia.Revit.FramingExtensions4D.Frame;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class OpeningOffsets
    {
        private double _topOffset;
        private double _bottomOffset;
        private double _leftOffset;
        private double _rightOffset;

        private double _topSlopedOffset;
        private double _bottomSlopedOffset;

        private bool _topOffsetIsNotOnFramePlane;
        private bool _bottomOffsetIsNotOnFramePlane;
        private bool _topSlopedOffsetIsNotOnFramePlane;
        private bool _bottomSlopedOffsetIsNotOnFramePlane;
        public double TopOffset
        {
            get => _topOffset;
            set => _topOffset = value;
        }

        public double BottomOffset
        {
            get => _bottomOffset;
            set => _bottomOffset = value;
        }

        public double LeftOffset
        {
            get => _leftOffset;
            set => _leftOffset = value;
        }

        public double RightOffset
        {
            get => _rightOffset;
            set => _rightOffset = value;
        }

        public double TopSlopedOffset
        {
            get => _topSlopedOffset;
            set => _topSlopedOffset = value;
        }

        public double BottomSlopedOffset
        {
            get => _bottomSlopedOffset;
            set => _bottomSlopedOffset = value;
        }

        public bool TopOffsetIsNotOnFramePlane
        {
            get => _topOffsetIsNotOnFramePlane;
            set => _topOffsetIsNotOnFramePlane = value;
        }

        public bool BottomOffsetIsNotOnFramePlane
        {
            get => _bottomOffsetIsNotOnFramePlane;
            set => _bottomOffsetIsNotOnFramePlane = value;
        }

        public bool TopSlopedOffsetIsNotOnFramePlane
        {
            get => _topSlopedOffsetIsNotOnFramePlane;
            set => _topSlopedOffsetIsNotOnFramePlane = value;
        }

        public bool BottomSlopedOffsetIsNotOnFramePlane
        {
            get => _bottomSlopedOffsetIsNotOnFramePlane;
            set => _bottomSlopedOffsetIsNotOnFramePlane = value;
        }

        public OpeningOffsets()
        {
        }

        /// <summary>
        /// Copies each of the ten offset and flag values one by one; a null source throws on the
        /// first read.
        /// </summary>
        public OpeningOffsets(OpeningOffsets offsetInfo)
        {
            TopOffset = offsetInfo.TopOffset;
            TopSlopedOffset = offsetInfo.TopSlopedOffset;
            TopOffsetIsNotOnFramePlane = offsetInfo.TopOffsetIsNotOnFramePlane;
            TopSlopedOffsetIsNotOnFramePlane = offsetInfo.TopSlopedOffsetIsNotOnFramePlane;

            BottomOffset = offsetInfo.BottomOffset;
            BottomSlopedOffset = offsetInfo.BottomSlopedOffset;
            BottomOffsetIsNotOnFramePlane = offsetInfo.BottomOffsetIsNotOnFramePlane;
            BottomSlopedOffsetIsNotOnFramePlane = offsetInfo.BottomSlopedOffsetIsNotOnFramePlane;

            LeftOffset = offsetInfo.LeftOffset;
            RightOffset = offsetInfo.RightOffset;
        }

        /// <summary>
        /// Only the left and right sides resolve to a stored value; any other FrameSide value
        /// yields 0, so this method cannot read the top, bottom or sloped offsets.
        /// </summary>
        public double GetOffsetBySide(FrameSide frameSide)
        {
            return frameSide switch
            {
                FrameSide.Left => LeftOffset,
                FrameSide.Right => RightOffset,
                _ => 0
            };
        }

        /// <summary>
        /// After this, GetOffsetBySide(FrameSide.Left) returns 0, the same result as an unmatched
        /// side.
        /// </summary>
        public void ClearLeftOffset()
        {
            LeftOffset = 0;
        }

        public void ClearRightOffset()
        {
            RightOffset = 0;
        }
    }

    public class OffsetInfo : OpeningOffsets
    {
        /// <summary>
        /// XmlIgnore keeps this flag out of serialized data, so a deserialized instance always
        /// starts with false.
        /// </summary>
        [XmlIgnore]
        public bool RecalculateOpeningProfileAfterOffset;

        public OffsetInfo()
        {
        }

        /// <summary>
        /// Promotes a plain OpeningOffsets to OffsetInfo with all values copied; the recalculation
        /// flag starts false.
        /// </summary>
        public OffsetInfo(OpeningOffsets offsetInfo) : base(offsetInfo)
        {
        }
    }
}
