using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Geometry;
using MideLia.Revit.Extentions.Calculate.Intersections;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Split;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T
{
    /// <summary>
    /// The T joins of a frame: where other walls end on the framed wall, with the members (the
    /// T join studs) framed there.
    /// </summary>
    public class TJoinManager
    {
        public List<TJoinInfo> TJoins { get; set; } = new List<TJoinInfo>();

        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            return (TJoins ?? new List<TJoinInfo>())
                .Where(x => x?.CenterSegment != null)
                .SelectMany(x => x.CenterSegment.GetAllBeams(doc))
                .ToList();
        }

        /// <summary>
        /// The T join members that lie square to the direction (the horizontal ones for the
        /// vertical direction).
        /// </summary>
        public List<FamilyInstance> GetAllHorizontalBeams(Document doc, XYZ direction)
        {
            XYZ up = direction.Normalize();
            return GetAllBeams(doc)
                .Where(x => x.GetLocationCurveCurve() is Curve c
                            && System.Math.Abs(c.GetVectorOfCurve().Normalize().DotProduct(up)) < 1e-6)
                .ToList();
        }

        /// <summary>
        /// Refreshes the sizes of the T join segments from their members' types.
        /// </summary>
        public void RefreshB(Document doc)
        {
            foreach (TJoinInfo tJoin in (TJoins ?? new List<TJoinInfo>()).Where(x => x?.CenterSegment?.ProfileCurve != null))
            {
                tJoin.CenterSegment.ProfileCurve.RefreshB(doc);
            }
        }

        /// <summary>
        /// The walls the framed wall needs T joins for: the walls ending on its side.
        /// </summary>
        public static List<WallAndInteger> GetNeededTTypeJoins(Document doc, FramingHost frameHost, double verticalStudB,
            HostObjectProfileInLayer frameHostProfile, TotalFrame frame)
        {
            if (!(frameHost?.DirectFrameHost is Wall wall))
            {
                return new List<WallAndInteger>();
            }
            return WallConnectionUtilities.GetTTypeConnectionsFromWall(doc, wall);
        }

        /// <summary>
        /// Frames the T joins of the wall: adds, updates and removes them after the walls that end
        /// on it and places their members.
        /// </summary>
        public static void FrameTTypeJoins(Document doc, TotalFrame frame, FramingHost frameHost, List<OrientedXYZBox> openingBoxes,
            HostObjectProfileInLayer frameHostProfile, List<SegmentSplitInfo> neededTJoinSplits, WallFramingManager frameManager)
        {
            var updater = new FramingUpdater(doc, frameHost, frame.GetConfigurationType(), frameHostProfile)
            {
                _frameManager = frameManager,
                _neededTJoinSplits = neededTJoinSplits ?? new List<SegmentSplitInfo>()
            };
            updater.UpdateTJoins(frame, frameManager.FramingSymbols.VerticalStudSymbol.B, openingBoxes ?? new List<OrientedXYZBox>());
        }
    }
}
