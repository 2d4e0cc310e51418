/*
 * Faces and edges where an element is inserted; members with a Description attribute carry display
 * text.
 */
using System.ComponentModel;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    public enum InsertLocation
    {
        [Description("Top Face")]
        Top,

        [Description("Bottom Face")]
        Bottom,

        [Description("Top Face Rear Edge")]
        TopAndRearEdge,

        [Description("Bottom Face Rear Edge")]
        BottomAndRearEdge,

        /// <summary>
        /// None is value 4, not 0, so the default value of this enum is Top.
        /// </summary>
        [Description("None")]
        None,

        /// <summary>
        /// ClosedFace, OpenFace, ExternalFlangeFace and InternalFlangeFace carry no Description
        /// text.
        /// </summary>
        ClosedFace,

        OpenFace,

        [Description("Bottom Face Front Edge")]
        BottomAndFrontEdge,

        [Description("Top Face Front Edge")]
        TopAndFrontEdge,

        ExternalFlangeFace,

        InternalFlangeFace
    }
}
