// Stands in for the host's API (Autodesk.Revit.DB.View, View3D, ViewType): a view with its direction and scale;
// view-specific elements are owned by it.
namespace Autodesk.Revit.DB
{
    public class View : Element
    {
        internal View(Document document, string name, ViewType viewType)
            : base(document, BuiltInCategory.OST_Views)
        {
            Name = name;
            ViewType = viewType;
        }

        public ViewType ViewType { get; }

        /// <summary>The assembly the view was made for; invalid for views of the model.</summary>
        public ElementId AssociatedAssemblyInstanceId { get; internal set; } = ElementId.InvalidElementId;

        public int Scale { get; set; } = 100;

        public XYZ Origin { get; internal set; } = XYZ.Zero;

        public XYZ ViewDirection { get; internal set; } = XYZ.BasisZ;

        public XYZ UpDirection { get; internal set; } = XYZ.BasisY;

        public XYZ RightDirection { get; internal set; } = XYZ.BasisX;

        public BoundingBoxXYZ CropBox { get; set; } = new BoundingBoxXYZ();
    }

    public class View3D : View
    {
        internal View3D(Document document, string name)
            : base(document, name, ViewType.ThreeD)
        {
            ViewDirection = new XYZ(-1, 1, -1).Normalize();
        }
    }

    public enum ViewType
    {
        Undefined = 0,
        FloorPlan = 1,
        EngineeringPlan = 115,
        AreaPlan = 116,
        CeilingPlan = 2,
        Elevation = 3,
        Section = 117,
        Detail = 118,
        ThreeD = 4,
        Schedule = 5,
        DraftingView = 10,
        DrawingSheet = 6,
        Legend = 11,
        Report = 8,
        Internal = 214,
    }
}
