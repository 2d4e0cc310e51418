using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace MideLia.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    /// <summary>
    /// How the text of a naming rule is placed on a CNC part: where along the element
    /// (TextPositioning), how far from that point (TextPositionOffset, in the units the export
    /// writes, measured along the element) and in which font size.
    /// </summary>
    public class TextPositionRule : INotifyPropertyChanged
    {
        private TextPositioningType _textPositioning = TextPositioningType.Start;
        private double _textPositionOffset;
        private FontSizeEnumerationType _textFontSize = FontSizeEnumerationType.FSDefault;

        public event PropertyChangedEventHandler PropertyChanged;

        public TextPositioningType TextPositioning
        {
            get => _textPositioning;
            set
            {
                _textPositioning = value;
                OnPropertyChanged();
            }
        }

        public double TextPositionOffset
        {
            get => _textPositionOffset;
            set
            {
                _textPositionOffset = value;
                OnPropertyChanged();
            }
        }

        public FontSizeEnumerationType TextFontSize
        {
            get => _textFontSize;
            set
            {
                _textFontSize = value;
                OnPropertyChanged();
            }
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
