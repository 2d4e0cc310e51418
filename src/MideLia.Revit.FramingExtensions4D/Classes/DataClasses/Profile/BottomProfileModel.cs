using System.Collections.Generic;
using MideLia.Revit.FramingExtensions4D.Classes.Framing;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

/// <summary>
/// Bottom plate profile of one wall frame: the left and right segment groups come from the base
/// class, plus lookup nodes and frame info.
/// </summary>
public class BottomProfileModel : BottomProfileModelBaseWithUncut
{

    private List<BottomProfileNode> _profileNodes = new List<BottomProfileNode>();

    private FrameInfo _mathModel = new FrameInfo(0.0, 0.0, false);

    public List<BottomProfileNode> ProfileNodes
    {
        get
        {
            return _profileNodes;
        }
        set
        {
            _profileNodes = value;
        }
    }

    public FrameInfo MathModel
    {
        get
        {
            return _mathModel;
        }
        set
        {
            _mathModel = value;
        }
    }


    /// <summary>
    /// Collects the uncut pieces of both groups, left first, then right; a group that is null or
    /// throws adds nothing.
    /// </summary>
    public List<ProfileSegment> GetBottomPlateUnCutSegments()
    {
        // Initialize an empty list of ProfileSegment objects that will keep track
        // of all segments placed on the bottom plate of the wall.
        List<ProfileSegment> unCutSegments = new List<ProfileSegment>();

        // Check if the left segment group is not null.
        if (LeftSegmentGroup != null)
        {
            // An exception partway through a group leaves any pieces already added in the list and
            // skips only the rest of that group.
            try
            {
                // Find all segments in the left segment group that satisfy the condition.
                LeftSegmentGroup.Segments.FindAll(x => x.UnCutSegment != null && x.PlaceUncutSegment).ForEach(y =>
                {
                    // Add each matching segment to the unCutSegments list.
                    unCutSegments.Add(y.UnCutSegment);
                });
            }
            catch
            {
            }
        }

        // Check if the right segment group is not null.
        if (RightSegmentGroup != null)
        {
            try
            {
                // Find all segments in the right segment group that satisfy the condition.
                RightSegmentGroup.Segments.FindAll(x => x.UnCutSegment != null && x.PlaceUncutSegment).ForEach(y =>
                {
                    // Add each matching segment to the unCutSegments list.
                    unCutSegments.Add(y.UnCutSegment);
                });
            }
            catch
            {
            }
        }

        // Return the list of segments that were not cut and are to be placed on the bottom plate.
        return unCutSegments;
    }

    /// <summary>
    /// Returns the first node whose UID matches, or null when none matches, the node list is null
    /// or the search throws.
    /// </summary>
    public BottomProfileNode SearchNode(string uid)
    {
        BottomProfileNode result = null;
        try
        {
            if (ProfileNodes != null)
            {
                result = ProfileNodes.Find((BottomProfileNode x) => x.UID == uid);
            }
        }
        catch
        {
        }
        return result;
    }
}
