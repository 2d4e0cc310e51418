using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.CncWood.ExporterConfiguration;
using MideLia.CncWood.ExporterConfiguration.Models;
using MideLia.CncWood.Service.CncDataFormat.Implementations.WupMachine.Providers.NailingLines;
using MideLia.CncWood.Service.Frame.LayeredFrame.Parsed;
using MideLia.CncWood.Utils;
using MideLia.ElementExtentions;
using MideLia.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using MideLia.GeometryAnalyzer.ValueObjects;
using MideLia.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using MideLia.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;

namespace MideLia.CncWood.Service.Frame.LayeredFrame
{
    /// <summary>
    /// A parsed host as the CDT v4 file describes it: its layers in order, each with its members
    /// told apart (plates, studs, nailers, sidings, boards), the sub-frames around openings, the
    /// nailing lines of sheathing and the nails of sidings. Points are measured from the host's
    /// left, bottom and back planes (ParentBP); an export rotated 90 degrees clockwise measures
    /// them from the planes the host has after that rotation.
    /// </summary>
    public class LayeredHostM
    {
        /// <summary>
        /// How close (internal units, about 3 mm) two faces must be to count as touching.
        /// </summary>
        private const double Touch = 0.01;

        private BoundingPlanes _parentBP;

        public LayeredHostM(DocumentContainer docH, IParsedHost framedHost)
        {
            DocH = docH;
            FramedHost = framedHost;
        }

        public DocumentContainer DocH { get; }

        public IParsedHost FramedHost { get; }

        /// <summary>
        /// Set before AnalyzeFrameStructure: the host is exported turned 90 degrees clockwise.
        /// </summary>
        public bool Rotated90Clockwise { get; set; }

        public List<LayerM> Layers { get; } = new List<LayerM>();

        /// <summary>
        /// The host's planes points are measured from. Turned 90 degrees clockwise (seen from the
        /// front) the old bottom becomes the left side, the old right the bottom, the old top the
        /// right and the old left the top.
        /// </summary>
        public BoundingPlanes ParentBP
        {
            get
            {
                if (_parentBP == null)
                {
                    var bp = FramedHost.BP;
                    _parentBP = Rotated90Clockwise
                        ? new BoundingPlanes(bp.Bottom, bp.Top, bp.Left, bp.Right, bp.Front, bp.Back)
                        : bp;
                }

                return _parentBP;
            }
        }

        /// <summary>
        /// Builds the layers and their members from the parsed host, in the host's layer order.
        /// False when the host has no parsed layers or they can't be read.
        /// </summary>
        public bool AnalyzeFrameStructure()
        {
            try
            {
                Layers.Clear();
                _parentBP = null;
                if (FramedHost?.Layers == null || !FramedHost.Layers.Any())
                {
                    return false;
                }

                foreach (var parsedLayer in FramedHost.Layers.OrderBy(l => l.LayerIndex))
                {
                    var layer = new LayerM(this, parsedLayer);
                    if (!layer.IsVirtualLayer)
                    {
                        var designation = parsedLayer.Layers[0].LayerDesignation;
                        foreach (var beam in parsedLayer.ParsedBeams ?? new List<IParsedBeamWithCuts>())
                        {
                            if (beam?.ParsedBeam?.BP != null)
                            {
                                layer.Members.Add(new MemberM(this, layer, beam, DefineMemberType(designation, beam)));
                            }
                        }
                    }

                    Layers.Add(layer);
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Marks on every top and bottom plate where the vertical studs of its layer stand on it,
        /// when plates or studs print member positions.
        /// </summary>
        public void CalculateStudPositionMarkingsForTopAndBottomStuds(MarkingConfigVM markingConfig)
        {
            if (markingConfig == null ||
                !(markingConfig.StudsMarkingRules.CommonNamingRule.PrintMembersPositions ||
                  markingConfig.PlatesMarkingRules.CommonNamingRule.PrintMembersPositions))
            {
                return;
            }

            foreach (var layer in Layers.Where(l => !l.IsVirtualLayer))
            {
                var studs = layer.Members.Where(m => m.MemberType == ComponentType.VerticalStud).ToList();
                foreach (var plate in layer.Members.Where(m =>
                             m.MemberType == ComponentType.BottomStud || m.MemberType == ComponentType.TopStud))
                {
                    plate.StudMarkings.Clear();
                    var plateBox = ToLocalBox(plate.CornerPoints);
                    var isBottom = plate.MemberType == ComponentType.BottomStud;
                    // The face of the plate the studs stand on: the top face of a bottom plate,
                    // the bottom face of a top plate.
                    var faceY = isBottom ? plateBox.MaxY : plateBox.MinY;
                    foreach (var stud in studs)
                    {
                        var studBox = ToLocalBox(stud.CornerPoints);
                        var studEndY = isBottom ? studBox.MinY : studBox.MaxY;
                        if (Math.Abs(studEndY - faceY) > Touch ||
                            studBox.MaxX < plateBox.MinX - Touch || studBox.MinX > plateBox.MaxX + Touch)
                        {
                            continue;
                        }

                        var left = Math.Max(studBox.MinX, plateBox.MinX);
                        var right = Math.Min(studBox.MaxX, plateBox.MaxX);
                        var sides = new List<Curve>
                        {
                            AcrossPlate(left, faceY, plateBox),
                            AcrossPlate(right, faceY, plateBox)
                        };
                        var marking = new StudPositionMarking(sides, AcrossPlate((left + right) / 2.0, faceY, plateBox));
                        plate.StudMarkings.Add(new StudMarkingM(marking, stud));
                    }
                }
            }
        }

        /// <summary>
        /// Takes the members around each opening of the host (headers, sills, trimmers, cripples:
        /// the main frame members over the opening's width and next to its sides that are not
        /// plates and not full height) out of the main frame layer into a sub-frame of that layer.
        /// </summary>
        public void ExtractOpeningsFramesForMainFrame()
        {
            var host = FramedHost.Frame.HostElement as HostObject;
            var mainLayer = Layers.FirstOrDefault(l =>
                !l.IsVirtualLayer && l.ParsedHostLayer.Layers[0].LayerDesignation == LayerDesignationType.MainFrame);
            if (host == null || mainLayer == null)
            {
                return;
            }

            var frameHeight = FrameHeight();
            foreach (var insertId in host.FindInserts(false, false, false, false))
            {
                var opening = host.Document.GetElement(insertId) as FamilyInstance;
                var box = opening?.get_BoundingBox(null);
                if (box == null)
                {
                    continue;
                }

                var openingBox = ToLocalBox(box.Min, box.Max);
                var members = mainLayer.Members.Where(m =>
                {
                    if (m.Excluded || m.MemberType == ComponentType.BottomStud || m.MemberType == ComponentType.TopStud)
                    {
                        return false;
                    }

                    var memberBox = ToLocalBox(m.CornerPoints);
                    // Members next to the opening's sides count when they lie within their own
                    // width of it; full-height studs (kings) stay in the main frame.
                    var reach = memberBox.SizeX + Touch;
                    return memberBox.MaxX > openingBox.MinX - reach && memberBox.MinX < openingBox.MaxX + reach &&
                           memberBox.SizeY < frameHeight - Touch;
                }).ToList();
                if (!members.Any())
                {
                    continue;
                }

                // The sub-frame's corner and sizes are written as the members' are: measured from
                // ParentBP, in the export's (possibly rotated) axes.
                var boxes = members.Select(m => ToBox(m.CornerPoints.BLP, m.CornerPoints.TRP, ParentBP)).ToList();
                var minX = boxes.Min(b => b.MinX);
                var minY = boxes.Min(b => b.MinY);
                var minZ = boxes.Min(b => b.MinZ);
                mainLayer.SubFrames.Add(new SubFrameM(new OpeningSubFrame(opening), members, new XYZ(minX, minY, minZ),
                    boxes.Max(b => b.MaxX) - minX, boxes.Max(b => b.MaxY) - minY, boxes.Max(b => b.MaxZ) - minZ));
                mainLayer.Members.RemoveAll(members.Contains);
            }
        }

        /// <summary>
        /// The nailing lines of every sheathing and panel board: the nailers behind the board,
        /// taken onto the layer's plane and cut to the board. Each such layer also gets its
        /// nailing settings: the sheathing nailing of its configuration and its sheathing layer
        /// number counted from the core outwards on its side.
        /// </summary>
        public void CalculateNailingCurvesForSheathings(INailerProvider nailerProvider)
        {
            var sheathingLayers = Layers.Where(IsSheathingLayer).ToList();
            foreach (var layer in sheathingLayers)
            {
                var config = FramedHost.Frame.FrameAnalyzerConfig.GetConfigForLayer(layer.ParsedHostLayer);
                layer.CurrentLayerConfig = new SheathingLayerConfig(config.SheathingNailingConfiguration,
                    SheathingLayerNumber(layer, sheathingLayers));
                layer.NailCurves.Clear();
                var face = layer.ParsedHostLayer.Layers[0].PI;
                foreach (var member in layer.Members.Where(m => !m.Excluded))
                {
                    var box = member.MemberGeometryParser.ParsedBeam.E?.get_BoundingBox(null);
                    if (box != null && face != null)
                    {
                        layer.NailCurves.AddRange(nailerProvider.GetNailingCurves(face, box));
                    }
                }
            }
        }

        /// <summary>
        /// The nails of every siding board: at each member of the other layers (that the
        /// filtering allows) the board crosses, two nails across the board's width, driven from
        /// its outer face to the member. With AddEndNail the first and last crossing of a board
        /// get a third nail in the middle; otherwise the spacing of the nails is the spacing of
        /// the members crossed.
        /// </summary>
        public void CalculateNailsForSidings(NailingElementsFiltering nailingElementsFiltering, SheatNailingLayoutType layoutSetting)
        {
            foreach (var layer in Layers.Where(l => !l.IsVirtualLayer && IsSidingLayer(l)))
            {
                layer.SidingNails.Clear();
                var nailers = Layers
                    .Where(l => l != layer && !l.IsVirtualLayer)
                    .SelectMany(l => l.Members)
                    .Where(m => !m.Excluded && (nailingElementsFiltering == null || nailingElementsFiltering.Accepts(m.MemberType)))
                    .ToList();
                foreach (var siding in layer.Members.Where(m => !m.Excluded))
                {
                    var board = ToLocalBox(siding.CornerPoints);
                    var alongX = siding.MemberType != ComponentType.VerticalSiding;
                    var crossings = nailers
                        .Select(n => ToLocalBox(n.CornerPoints))
                        .Where(n => n.MaxX > board.MinX && n.MinX < board.MaxX && n.MaxY > board.MinY && n.MinY < board.MaxY)
                        .OrderBy(n => alongX ? n.MinX : n.MinY)
                        .ToList();
                    for (var i = 0; i < crossings.Count; i++)
                    {
                        var nailer = crossings[i];
                        // The board lies in front of or behind the member: the nail runs from the
                        // board's face away from the member to the face on the member.
                        var inFront = board.MinZ >= nailer.MaxZ - Touch;
                        var headZ = inFront ? board.MaxZ : board.MinZ;
                        var tipZ = inFront ? board.MinZ : board.MaxZ;
                        var fractions = new List<double> { 1.0 / 3.0, 2.0 / 3.0 };
                        if (layoutSetting == SheatNailingLayoutType.AddEndNail && (i == 0 || i == crossings.Count - 1))
                        {
                            fractions.Insert(1, 0.5);
                        }

                        foreach (var fraction in fractions)
                        {
                            double x, y;
                            if (alongX)
                            {
                                x = (Math.Max(board.MinX, nailer.MinX) + Math.Min(board.MaxX, nailer.MaxX)) / 2.0;
                                y = board.MinY + board.SizeY * fraction;
                            }
                            else
                            {
                                x = board.MinX + board.SizeX * fraction;
                                y = (Math.Max(board.MinY, nailer.MinY) + Math.Min(board.MaxY, nailer.MaxY)) / 2.0;
                            }

                            layer.SidingNails.Add(Tuple.Create(ToModel(x, y, headZ), ToModel(x, y, tipZ), siding));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A box given by model points, measured from the host's own planes (FramedHost.BP): the
        /// analysis of plates, studs, openings and sidings works in the host's width and height,
        /// which an export rotated 90 degrees does not change.
        /// </summary>
        internal LocalBox ToLocalBox(BoxCornerPoints cornerPoints)
        {
            return ToLocalBox(cornerPoints.BLP, cornerPoints.TRP);
        }

        internal LocalBox ToLocalBox(XYZ a, XYZ b)
        {
            return ToBox(a, b, FramedHost.BP);
        }

        private static LocalBox ToBox(XYZ a, XYZ b, BoundingPlanes bp)
        {
            var pa = ToLocal(a, bp);
            var pb = ToLocal(b, bp);
            return new LocalBox(
                Math.Min(pa.X, pb.X), Math.Max(pa.X, pb.X),
                Math.Min(pa.Y, pb.Y), Math.Max(pa.Y, pb.Y),
                Math.Min(pa.Z, pb.Z), Math.Max(pa.Z, pb.Z));
        }

        private static XYZ ToLocal(XYZ point, BoundingPlanes bp)
        {
            return new XYZ(
                (point - bp.Left.Origin).DotProduct(bp.Left.Normal.Normalize()),
                (point - bp.Bottom.Origin).DotProduct(bp.Bottom.Normal.Normalize()),
                (point - bp.Back.Origin).DotProduct(bp.Back.Normal.Normalize()));
        }

        private XYZ ToModel(double x, double y, double z)
        {
            var bp = FramedHost.BP;
            var origin = BoundingPlanes.ThreePlanesPoint(bp.Left, bp.Bottom, bp.Back);
            return origin + bp.Left.Normal.Normalize() * x + bp.Bottom.Normal.Normalize() * y + bp.Back.Normal.Normalize() * z;
        }

        /// <summary>
        /// A line across a plate (through its thickness direction of the panel) at the given
        /// distance from the left plane, on the plate face at the given height.
        /// </summary>
        private Curve AcrossPlate(double x, double faceY, LocalBox plateBox)
        {
            return Line.CreateBound(ToModel(x, faceY, plateBox.MinZ), ToModel(x, faceY, plateBox.MaxZ));
        }

        private double FrameHeight()
        {
            var bp = FramedHost.BP;
            return Math.Abs((bp.Top.Origin - bp.Bottom.Origin).DotProduct(bp.Bottom.Normal.Normalize()));
        }

        private ComponentType DefineMemberType(LayerDesignationType designation, IParsedBeamWithCuts beam)
        {
            switch (designation)
            {
                case LayerDesignationType.Sheathing:
                    return ComponentType.Sheathing;
                case LayerDesignationType.Panel:
                    return ComponentType.Panel;
                case LayerDesignationType.Insulation:
                    return ComponentType.Insulation;
                case LayerDesignationType.Membrane:
                    return ComponentType.Membrane;
            }

            var direction = beam.ParsedBeam.LoctionLineDirection();
            var vectors = FramedHost.FrameVectors;
            var horizontal = direction != null && Math.Abs(direction.Normalize().DotProduct(vectors.LeftToRight.Normalize())) > 0.99;
            var vertical = direction != null && Math.Abs(direction.Normalize().DotProduct(vectors.BottomToTop.Normalize())) > 0.99;

            switch (designation)
            {
                case LayerDesignationType.VerticalSiding:
                case LayerDesignationType.HorizontalSiding:
                    return horizontal ? ComponentType.HorizontalSiding : ComponentType.VerticalSiding;
                case LayerDesignationType.SecondaryFrame:
                case LayerDesignationType.VerticalNailer:
                case LayerDesignationType.HorizontalNailer:
                    return horizontal ? ComponentType.HorizontalNailer : ComponentType.VerticalNailer;
            }

            // The main frame: plates below or above the host's middle are bottom and top plates.
            if (beam.ParsedBeam.E.IsPlateByContains() && horizontal)
            {
                var bp = FramedHost.BP;
                var centre = (beam.ParsedBeam.CornerPoints().BLP + beam.ParsedBeam.CornerPoints().TRP) / 2.0;
                var fromBottom = Math.Abs((centre - bp.Bottom.Origin).DotProduct(bp.Bottom.Normal.Normalize()));
                var fromTop = Math.Abs((centre - bp.Top.Origin).DotProduct(bp.Top.Normal.Normalize()));
                return fromBottom <= fromTop ? ComponentType.BottomStud : ComponentType.TopStud;
            }

            if (vertical)
            {
                return ComponentType.VerticalStud;
            }

            return horizontal ? ComponentType.HorizontalStud : ComponentType.AngularStud;
        }

        private static bool IsSheathingLayer(LayerM layer)
        {
            if (layer.IsVirtualLayer)
            {
                return false;
            }

            var designation = layer.ParsedHostLayer.Layers[0].LayerDesignation;
            return designation == LayerDesignationType.Sheathing || designation == LayerDesignationType.Panel;
        }

        private static bool IsSidingLayer(LayerM layer)
        {
            var designation = layer.ParsedHostLayer.Layers[0].LayerDesignation;
            return designation == LayerDesignationType.VerticalSiding || designation == LayerDesignationType.HorizontalSiding;
        }

        /// <summary>
        /// 1 for the sheathing layer next to the core on its side, 2 for the next one out, ...
        /// </summary>
        private static int SheathingLayerNumber(LayerM layer, List<LayerM> sheathingLayers)
        {
            var info = layer.CompoundLayerInfo;
            if (info == null)
            {
                return 1;
            }

            var sameSide = sheathingLayers
                .Where(l => l.CompoundLayerInfo != null && l.CompoundLayerInfo.IsExteriorFromCore == info.IsExteriorFromCore)
                .Select(l => l.CompoundLayerInfo.LayerIndex);
            // Exterior layers lie before the core (lower index), so the nearest to the core has
            // the highest index; interior layers the other way round.
            return info.IsExteriorFromCore
                ? sameSide.Count(i => i >= info.LayerIndex)
                : sameSide.Count(i => i <= info.LayerIndex);
        }

        /// <summary>
        /// A box measured from a host's planes: X from the left plane, Y from the bottom plane, Z from
        /// the back plane.
        /// </summary>
        internal class LocalBox
        {
            public LocalBox(double minX, double maxX, double minY, double maxY, double minZ, double maxZ)
            {
                MinX = minX;
                MaxX = maxX;
                MinY = minY;
                MaxY = maxY;
                MinZ = minZ;
                MaxZ = maxZ;
            }

            public double MinX { get; }
            public double MaxX { get; }
            public double MinY { get; }
            public double MaxY { get; }
            public double MinZ { get; }
            public double MaxZ { get; }

            public double SizeX => MaxX - MinX;
            public double SizeY => MaxY - MinY;
            public double SizeZ => MaxZ - MinZ;
        }
    }
}
