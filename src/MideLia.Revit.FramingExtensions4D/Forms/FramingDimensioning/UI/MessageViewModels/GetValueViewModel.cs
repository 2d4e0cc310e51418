using MideLia.Revit.WPFStyles.Base;

namespace MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.MessageViewModels
{
    /// <summary>
    /// Asks the user for a text value (e.g. a configuration name), starting from the given one.
    /// </summary>
    public class GetValueViewModel : ViewModelBase
    {
        private string _value;

        public GetValueViewModel(string value)
        {
            _value = value;
        }

        public string Value
        {
            get { return _value; }
            set { SetProperty(ref _value, value); }
        }

        /// <summary>
        /// A value may be accepted when it is not blank.
        /// </summary>
        public bool IsValid
        {
            get { return !string.IsNullOrWhiteSpace(_value); }
        }
    }
}
