using System.ComponentModel;
using System.Runtime.CompilerServices;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    /// <summary>
    /// One item of a custom join as the user sets it up: how many members, where across the
    /// layer (position, or the rotated position of members turned by 90 degrees), their type
    /// (or the layer's depth), the spacing to the next item, how they attach to neighbouring
    /// items, extended ends, cuts and build-in-place settings.
    /// </summary>
    public class ItemInJoinVm : INotifyPropertyChanged
    {
        private int _count;
        private JoinItemPossition _position;
        private bool _rotate90;
        private bool _rotate180;
        private JoinItemRotatedPositionType _rotatedPosition;
        private bool _depthByLayer;
        private double _spacing;
        private JoinItemAllignType _allignType;
        private SerializedTypeByDepth _typeDefinition;

        public event PropertyChangedEventHandler PropertyChanged;

        public int Count
        {
            get => _count;
            set { _count = value; OnPropertyChanged(); }
        }

        public JoinItemPossition Position
        {
            get => _position;
            set { _position = value; OnPropertyChanged(); }
        }

        public bool Rotate90
        {
            get => _rotate90;
            set { _rotate90 = value; OnPropertyChanged(); }
        }

        public bool Rotate180
        {
            get => _rotate180;
            set { _rotate180 = value; OnPropertyChanged(); }
        }

        public JoinItemRotatedPositionType RotatedPosition
        {
            get => _rotatedPosition;
            set { _rotatedPosition = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// The members take the depth of the framed layer instead of their type's depth.
        /// </summary>
        public bool DepthByLayer
        {
            get => _depthByLayer;
            set { _depthByLayer = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Distance left before the item's members.
        /// </summary>
        public double Spacing
        {
            get => _spacing;
            set { _spacing = value; OnPropertyChanged(); }
        }

        public JoinItemAllignType AllignType
        {
            get => _allignType;
            set { _allignType = value; OnPropertyChanged(); }
        }

        public SerializedTypeByDepth TypeDefinition
        {
            get => _typeDefinition;
            set { _typeDefinition = value; OnPropertyChanged(); }
        }

        public bool IsDiagonalBraceGroup { get; set; }

        public ExtendEndsData ExtendEnds { get; set; } = ExtendEndsData.GetDefault();

        public CustomCutSettings CutSettings { get; set; } = new CustomCutSettings();

        public TrimmerData TrimmerData { get; set; } = new TrimmerData();

        public ItemBuildInPlaceSettings BuildInPlaceSettings { get; set; } = new ItemBuildInPlaceSettings();

        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
