using System.Collections.Generic;
using System.Windows.Controls;

namespace MideLia.Revit.WPFStyles.Base
{
    /// <summary>
    /// A view model that knows whether its view holds input the bindings refused (text that is
    /// not a number, a rule that failed). The view passes its Validation.Error events to
    /// OnUiValidationError; commands check _uiErrors before they run.
    /// </summary>
    public abstract class ViewModelBaseWithUIValidation : ViewModelBase
    {
        /// <summary>
        /// The validation errors (ValidationError) the view shows now. Kept as objects so the view
        /// model loads without the WPF assemblies (tests, hosts without WPF).
        /// </summary>
        protected readonly List<object> _uiErrors = new List<object>();

        /// <summary>
        /// True while the view shows no validation error.
        /// </summary>
        public bool HasNoUiErrors
        {
            get { return _uiErrors.Count == 0; }
        }

        /// <summary>
        /// Handler of the view's Validation.Error event (bindings with NotifyOnValidationError).
        /// </summary>
        public void OnUiValidationError(object sender, ValidationErrorEventArgs e)
        {
            if (e.Action == ValidationErrorEventAction.Added)
            {
                _uiErrors.Add(e.Error);
            }
            else
            {
                _uiErrors.Remove(e.Error);
            }
            OnPropertyChanged(nameof(HasNoUiErrors));
        }
    }
}
