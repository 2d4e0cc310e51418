using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using MideLia.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using MideLia.GeometryAnalyzer.Enums;

namespace MideLia.GeometryAnalyzer.GeometryParsers.Cuts
{
    /// <summary>
    /// A layout marking on a member: the member face it is drawn on, the member marked, the
    /// curves of its outline on that face, what kind of marking it is, and the detail element
    /// that asked for it (when there is one).
    /// </summary>
    public class MarkingInfo
    {
        public MarkingInfo()
        {
            Loop = new List<Curve>();
        }

        public CutPosition Position { get; set; }

        public IParsedBeam Beam { get; set; }

        public MarkingInfoType MarkType { get; set; }

        public List<Curve> Loop { get; set; }

        public Element MarkingDetailElement { get; set; }
    }
}
