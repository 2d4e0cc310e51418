using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.CncUtils;
using MideLia.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using MideLia.GeometryAnalyzer.ValueObjects;

namespace MideLia.CncWood.Service.Frame.LayeredFrame
{
    /// <summary>
    /// One member of a layer in the CDT export: the parsed beam it comes from, what it is, the
    /// name it is exported under, its sizes (from its solids, internal units) and its corner
    /// measured from the host's planes. Plates also carry the positions of the studs standing on
    /// them.
    /// </summary>
    public class MemberM
    {
        public MemberM(LayeredHostM parentHost, LayerM parentLayer, IParsedBeamWithCuts memberGeometryParser,
            ComponentType memberType)
        {
            ParentHost = parentHost;
            ParentLayer = parentLayer;
            MemberGeometryParser = memberGeometryParser;
            MemberType = memberType;

            var beam = memberGeometryParser.ParsedBeam;
            Name = beam.BeamCNCPartNameOrId();
            Length = beam.L_by_Solids;
            Width = beam.W_by_Solids;
            Height = beam.H_by_Solids;
            CornerPoints = new BoxCornerPoints(AlignedToPanel(beam.BP, parentHost.ParentBP), parentHost.ParentBP);
            Excluded = IsBuiltInPlace(beam.E);
        }

        public LayeredHostM ParentHost { get; }

        public LayerM ParentLayer { get; }

        public IParsedBeamWithCuts MemberGeometryParser { get; }

        public ComponentType MemberType { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Members built in place (their "Build in Place" parameter is set) are not made on the
        /// machine and are left out of the file.
        /// </summary>
        public bool Excluded { get; set; }

        public double Length { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        public BoxCornerPoints CornerPoints { get; }

        public List<StudMarkingM> StudMarkings { get; } = new List<StudMarkingM>();

        /// <summary>
        /// Puts the member's cross-section sizes in the order the file wants: with heightAcrossPanel
        /// set, Height becomes the size through the panel's thickness and Width the size in the
        /// panel's plane; otherwise the other way round. The sizes are swapped only when they are
        /// the wrong way round.
        /// </summary>
        public void SwapDimmensionsIfNeeded(bool heightAcrossPanel)
        {
            var box = ParentHost.ToLocalBox(CornerPoints);
            var thicknessAcrossPanel = box.SizeZ;
            var heightIsAcross = Math.Abs(Height - thicknessAcrossPanel) <= Math.Abs(Width - thicknessAcrossPanel);
            if (heightIsAcross != heightAcrossPanel)
            {
                var width = Width;
                Width = Height;
                Height = width;
            }
        }

        /// <summary>
        /// The member's box with its sides named as the panel's: its left, bottom and back are the
        /// sides nearest the panel's left, bottom and back planes, whichever way the member itself
        /// runs, so BLPbyFrameBP is the member's corner nearest the panel's origin.
        /// </summary>
        private static BoundingPlanes AlignedToPanel(BoundingPlanes member, BoundingPlanes panel)
        {
            var a = BoundingPlanes.ThreePlanesPoint(member.Left, member.Bottom, member.Back);
            var b = BoundingPlanes.ThreePlanesPoint(member.Right, member.Top, member.Front);
            if (a == null || b == null || panel == null)
            {
                return member;
            }

            bool AIsLower(Plane p) => (a - p.Origin).DotProduct(p.Normal) <= (b - p.Origin).DotProduct(p.Normal);
            Plane Low(Plane p) => Plane.CreateByNormalAndOrigin(p.Normal, AIsLower(p) ? a : b);
            Plane High(Plane p) => Plane.CreateByNormalAndOrigin(p.Normal.Negate(), AIsLower(p) ? b : a);
            return new BoundingPlanes(Low(panel.Left), High(panel.Left), High(panel.Bottom), Low(panel.Bottom),
                High(panel.Back), Low(panel.Back));
        }

        private static bool IsBuiltInPlace(Element element)
        {
            var parameter = element?.LookupParameter(CNC_Constanst.Parameter_Build_in_Place);
            if (parameter == null || !parameter.HasValue)
            {
                return false;
            }

            return parameter.StorageType == StorageType.Integer && parameter.AsInteger() != 0;
        }
    }
}
