using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.Selection;
using MideLia.Revit.FramingExtensions4D.Frame.Layers;

namespace MideLia.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// The shop drawing settings of one kind of assembly view (ViewType), for the assemblies of
    /// one kind of frame layer (LayerType; INVALID for every layer): the tag types used for
    /// structural connections (TagTemplate), parts (TagTemplateSecond) and structural framing
    /// (TagTemplateThird), whether the other categories get tagged with their default tags, and
    /// whether grid annotations are placed.
    /// </summary>
    public class AssemblyViewConfigItem
    {
        public RevitAssemblyViewType ViewType { get; set; }

        public FrameLayerType LayerType { get; set; } = FrameLayerType.INVALID;

        public AssemblyTagTemplate TagTemplate { get; set; }

        public AssemblyTagTemplate TagTemplateSecond { get; set; }

        public AssemblyTagTemplate TagTemplateThird { get; set; }

        public bool TagOtherCategories { get; set; }

        public bool InsertGrids { get; set; }

        /// <summary>
        /// Grids are annotated in elevations and plan details only, and only when asked for.
        /// </summary>
        public bool IsGridsInsertable()
        {
            return InsertGrids && (ViewType.IsElevation() || ViewType.IsPlanDetail());
        }

        /// <summary>
        /// Whether the item applies to view, as GetViewType and GetLayerType tell.
        /// </summary>
        public bool AppliesTo(View view)
        {
            return ViewType == GetViewType(view)
                   && (LayerType == FrameLayerType.INVALID || LayerType == GetLayerType(view));
        }

        /// <summary>
        /// The kind of assembly view view is, from its view type and its direction in the
        /// assembly's own axes (front looks along the assembly's Y axis, left along its X axis,
        /// top down its Z axis; detail section A cuts across X, B across Y). A view of no assembly
        /// is Invalid.
        /// </summary>
        public static RevitAssemblyViewType GetViewType(View view)
        {
            var assembly = GetAssembly(view);
            if (assembly == null)
            {
                return RevitAssemblyViewType.Invalid;
            }
            if (view is View3D || view.ViewType == global::Autodesk.Revit.DB.ViewType.ThreeD)
            {
                return RevitAssemblyViewType.View3D;
            }

            var transform = assembly.GetTransform();
            var direction = view.ViewDirection.Normalize();
            if (view.ViewType == global::Autodesk.Revit.DB.ViewType.FloorPlan
                || view.ViewType == global::Autodesk.Revit.DB.ViewType.EngineeringPlan
                || view.ViewType == global::Autodesk.Revit.DB.ViewType.CeilingPlan)
            {
                return RevitAssemblyViewType.PlanDetail;
            }
            if (view.ViewType == global::Autodesk.Revit.DB.ViewType.Section || view.ViewType == global::Autodesk.Revit.DB.ViewType.Detail)
            {
                if (IsParallel(direction, transform.BasisX))
                {
                    return RevitAssemblyViewType.DetailSectionA;
                }
                if (IsParallel(direction, transform.BasisY))
                {
                    return RevitAssemblyViewType.DetailSectionB;
                }
            }

            // The view direction points from the model towards the viewer.
            if (IsSame(direction, transform.BasisY.Negate())) return RevitAssemblyViewType.ElevationFront;
            if (IsSame(direction, transform.BasisY)) return RevitAssemblyViewType.ElevationBack;
            if (IsSame(direction, transform.BasisX.Negate())) return RevitAssemblyViewType.ElevationLeft;
            if (IsSame(direction, transform.BasisX)) return RevitAssemblyViewType.ElevationRight;
            if (IsSame(direction, transform.BasisZ)) return RevitAssemblyViewType.ElevationTop;
            if (IsSame(direction, transform.BasisZ.Negate())) return RevitAssemblyViewType.ElevationBottom;
            return RevitAssemblyViewType.Invalid;
        }

        /// <summary>
        /// The kind of frame layer the view's assembly is made of: the layer of the first frame
        /// member of the assembly (by its frame's configuration type), Sheeting for an assembly of
        /// parts, INVALID when neither is found.
        /// </summary>
        public static FrameLayerType GetLayerType(View view)
        {
            var assembly = GetAssembly(view);
            if (assembly == null)
            {
                return FrameLayerType.INVALID;
            }
            var doc = assembly.Document;
            var members = assembly.GetMemberIds().Select(doc.GetElement).Where(x => x != null).ToList();
            foreach (var member in members)
            {
                var frame = ExtractFrameRelatedDataFromElement.GetSingleWallAndFrameFromStud(member)?.Frames.FirstOrDefault();
                if (frame != null)
                {
                    return ToFrameLayerType(frame.GetConfigurationType());
                }
            }
            return members.Any(x => x is Part) ? FrameLayerType.Sheeting : FrameLayerType.INVALID;
        }

        /// <summary>
        /// The kind of frame layer a frame of the configuration type is (wood and steel frames are
        /// Frame).
        /// </summary>
        internal static FrameLayerType ToFrameLayerType(ConfigurationType configurationType)
        {
            switch (configurationType)
            {
                case ConfigurationType.Wood:
                case ConfigurationType.Steel:
                    return FrameLayerType.Frame;
                case ConfigurationType.WoodLog:
                    return FrameLayerType.WoodLog;
                case ConfigurationType.WoodNailer:
                    return FrameLayerType.Nailer;
                case ConfigurationType.Siding:
                    return FrameLayerType.Siding;
                case ConfigurationType.Batting:
                    return FrameLayerType.Batting;
                case ConfigurationType.SecondaryFrame:
                    return FrameLayerType.SecondaryFrame;
                case ConfigurationType.VerticalSiding:
                    return FrameLayerType.VerticalSiding;
                default:
                    return FrameLayerType.INVALID;
            }
        }

        private static AssemblyInstance GetAssembly(View view)
        {
            if (view == null || view.AssociatedAssemblyInstanceId == null
                || view.AssociatedAssemblyInstanceId == ElementId.InvalidElementId)
            {
                return null;
            }
            return view.Document.GetElement(view.AssociatedAssemblyInstanceId) as AssemblyInstance;
        }

        private static bool IsSame(XYZ a, XYZ b)
        {
            return a.IsAlmostEqualTo(b.Normalize());
        }

        private static bool IsParallel(XYZ a, XYZ b)
        {
            return IsSame(a, b) || IsSame(a, b.Negate());
        }
    }
}
