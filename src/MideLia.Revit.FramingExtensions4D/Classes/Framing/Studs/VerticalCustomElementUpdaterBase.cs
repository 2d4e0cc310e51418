using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using A = MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    /// <summary>
    /// The shared base of the updaters that place a custom block's items along vertical frame
    /// segments (studs, cripples): it keeps the frame manager and the block, and each placement
    /// step (items to place, insert line, checks, creation, parameters) is given by the subclass.
    /// </summary>
    public abstract class VerticalCustomElementUpdaterBase
    {
        protected readonly WallFramingManager _frameManager;

        protected readonly CustomConnectionBase _block;

        protected VerticalCustomElementUpdaterBase(WallFramingManager frameManager, CustomConnectionBase block)
        {
            _frameManager = frameManager;
            _block = block;
        }

        /// <summary>
        /// The block's items, one beam each, in placing order.
        /// </summary>
        protected abstract List<CustomJoinItemAnalyzed> GetItemsToPlace(Document doc);

        /// <summary>
        /// False when the element must be removed instead of placed; the insert line may be replaced.
        /// </summary>
        protected abstract bool IsAllowedToPlace(ref A.IInsertLineData insertLine, FamilySymbol fs);

        protected abstract bool IsCutLengthValid(VerticalFrameSegment verticalSegment, A.IInsertLineData insertLine);

        protected abstract A.IInsertLineData GetSegmentCenterLine(VerticalFrameSegment verticalSegment);

        /// <summary>
        /// The insert line of an item and the top and bottom profile segments it joins to.
        /// </summary>
        protected abstract A.IInsertLineData GetInsertLine(VerticalFrameSegment verticalSegment, A.IInsertLineData line,
            out ProfileSegment joinsToTopSegment, out ProfileSegment joinsToBottomSegment);

        protected abstract void UpdateParameters(FamilyInstance beam, CustomJoinItemAnalyzed item, VerticalFrameSegment segment,
            ProfileSegment joinsToTopSegment, ProfileSegment joinsToBottomSegment, FramingBeam fb);

        protected abstract FamilyInstance CreateBeam(CustomJoinItemAnalyzed item, A.IInsertLineData insertLine);
    }
}
