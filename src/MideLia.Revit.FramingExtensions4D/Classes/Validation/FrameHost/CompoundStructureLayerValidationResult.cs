using System.ComponentModel;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Validation.FrameHost
{
    /// <summary>
    /// What a check of a host's compound structure found about one of its layers, as a line of the
    /// validation report: the host, the layer (its index in the structure), the message and its
    /// category.
    /// </summary>
    public class CompoundStructureLayerValidationResult : IValidationResultBase
    {
        private bool _isSelectedInUI;

        public CompoundStructureLayerValidationResult()
        {
        }

        public CompoundStructureLayerValidationResult(Element element, int layerIndex, string message, string category)
        {
            Element = element;
            LayerIndex = layerIndex;
            Message = message;
            Category = category;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Element Element { get; set; }

        /// <summary>
        /// Index of the layer in the host's compound structure; -1 when the finding is about the
        /// structure as a whole.
        /// </summary>
        public int LayerIndex { get; set; } = -1;

        public string Message { get; set; }

        public string Category { get; set; }

        public string ElementName => Element?.Name ?? string.Empty;

        public string ElementId => Element?.Id?.IntegerValue.ToString() ?? string.Empty;

        public bool IsSelectedInUI
        {
            get => _isSelectedInUI;
            set
            {
                _isSelectedInUI = value;
                OnPropertyChanged();
            }
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
