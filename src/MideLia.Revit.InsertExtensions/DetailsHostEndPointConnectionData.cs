/*
 * Describes how a detail meets an end of its host, and tells the parameter writer which Start/End
 * line location flags it must not clear.
 */
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using Location = MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace MideLia.Revit.InsertExtensions.Insertion
{
    public class DetailsHostEndPointConnectionData
    {
        public bool IsButtJoin { get; set; }
        public ConnectionDirection ConnectionType { get; set; }
        /// <summary>
        /// -1 marks no end; 0 selects the start and 1 the end.
        /// </summary>
        public int ConnectedEndIndex { get; set; } = -1;
        public int ConnectedEndIndexForWritingStartEnd { get; set; } = -1;
        public int OtherConnectedElementEndIndex { get; set; } = -1;
        public XYZ DirectionFromIntersectionToConnectedElement { get; set; }

        /// <summary>
        /// Example: Start_End_Line_and_Rotate with index 0 returns true, while index 1 or -1
        /// returns false.
        /// </summary>
        public bool IsStartEndGonnaBeWrittenElsware(Location item) {
            return item == Location.Start_End_Line_and_Rotate && ConnectedEndIndexForWritingStartEnd == 0 ||
                   item == Location.End_Start_Line_and_Rotate && ConnectedEndIndexForWritingStartEnd == 1;
        }
    }
}
