using System;
using System.Collections.Generic;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace MideLia.Revit.FramingExtensions4D.Classes
{
    /// <summary>
    /// The outline of a frame as the members a nogging row can run into: the plates, the frame
    /// ends, and the studs and horizontal pieces inside, each with the opening it belongs to.
    /// </summary>
    public class OutterProfile
    {
        /// <summary>
        /// Vertical members with the opening they frame (null when not part of an opening) and
        /// a second opening id (the joined opening), also null when not used.
        /// </summary>
        public List<Tuple<VerticalFrameSegment, string, string>> VerticalsAndOpenings { get; set; } =
            new List<Tuple<VerticalFrameSegment, string, string>>();

        /// <summary>
        /// Horizontal and sloped pieces (sills, headers, additional horizontals) with the opening
        /// they belong to.
        /// </summary>
        public List<Tuple<VerticalFrameSegment, string>> HorizontalsAndOpenings { get; set; } =
            new List<Tuple<VerticalFrameSegment, string>>();

        public List<ProfileSegment> BottomProfile { get; set; } = new List<ProfileSegment>();

        public List<ProfileSegment> TopProfile { get; set; } = new List<ProfileSegment>();

        /// <summary>Bottom plates followed by top plates.</summary>
        public List<ProfileSegment> TopBottomProfile { get; set; } = new List<ProfileSegment>();

        /// <summary>The frame end members.</summary>
        public List<EndFrameSegment> SideProfile { get; set; } = new List<EndFrameSegment>();
    }
}
