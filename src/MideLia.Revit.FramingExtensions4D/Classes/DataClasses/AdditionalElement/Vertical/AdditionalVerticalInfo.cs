using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical
{
    /// <summary>
    /// Settings of studs added to a frame by the user: the stud settings of the frame (type,
    /// turning, stud block) and where the added studs stand, measured from a locked reference.
    /// </summary>
    public class AdditionalVerticalInfo : VerticalStudsFrameInfo, IVerticalElementLockToElementSettings
    {
        public AdditionalVerticalInfo()
        {
        }

        /// <summary>
        /// Added studs like the frame's studs: their type, turning, spacing and a copy of their
        /// stud block.
        /// </summary>
        public AdditionalVerticalInfo(VerticalStudsFrameInfo studsInfo)
        {
            if (studsInfo == null)
            {
                return;
            }
            CopyCommonTypeInfoBaseFields(studsInfo);
            Spacing = studsInfo.Spacing;
            Block = studsInfo.Block?.CloneXML();
        }

        public MeasureDirection LockDirectionForm { get; set; }

        public InsertDirection DirectionFromSelected { get; set; }

        public double Offset { get; set; }

        public double DistanceFromLock { get; set; }

        /// <summary>
        /// The lock-to-element part of these settings (where the added studs stand).
        /// </summary>
        public IVerticalElementLockToElementSettings LockToElementSettings => this;
    }
}
