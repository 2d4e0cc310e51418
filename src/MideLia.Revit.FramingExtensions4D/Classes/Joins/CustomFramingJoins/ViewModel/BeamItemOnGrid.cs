/*
 * Holds the size, rotation, alignment and group placement of one join item drawn on a grid,
 * together with the WPF shapes for its outline. Only Rotate90 changes the reported extent: the two
 * getters swap Width and Height, while Rotate180 has no effect on them.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Windows;
using System.Windows.Shapes;

namespace MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    public class BeamItemOnGrid
    {
        public bool Rotate90 { get; set; }
        public bool Rotate180 { get; set; }
        public double Spacing { get; set; }
        public Polygon Poly { get; set; }
        public System.Windows.Shapes.Ellipse Round { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public JoinItemPossition Position { get; set; }

        public JoinItemRotatedPositionType RotatedPosition { get; set; }
        public JoinItemAllignType AllignType { get; set; }
        public JoinItemAllignType GroupAlignType { get; set; }

        /// <summary>
        /// Gives the item's place within its group and the group's size; nothing here checks
        /// IndexInGroup against TotalCountInGroup.
        /// </summary>
        public int IndexInGroup { get; set; }
        public int TotalCountInGroup { get; set; }
        public double GroupSpacing { get; set; }
        public string GroupUid { get; set; }
        public BeamItemOnGrid()
        {
        }
        /// <summary>
        /// Example: Width 2, Height 6 and Rotate90 true give GetWidth 6 and GetHeigth 2; with
        /// Rotate90 false the getters return 2 and 6 unchanged.
        /// </summary>
        public double GetWidth()
        {
            if (Rotate90)
            {
                return Height;
            }
            else
            {
                return Width;
            }
        }
        public double GetHeigth()
        {
            if (Rotate90)
            {
                return Width;
            }
            else
            {
                return Height;
            }
        }
    }
}
