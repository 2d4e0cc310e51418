/*
 * Lets a view bind directly to one MeasureDetails: every getter reads from the model, and every
 * setter writes to it and then raises PropertyChanged for that property. The wrapper holds no
 * values besides the model reference.
 */
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using MideLia.Revit.WPFStyles.Base;

namespace MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers
{
    /// <summary>
    /// One measure-details tab of a rule for editing; every change is written to the model at
    /// once.
    /// </summary>
    public class MeasureDetailsWrapper : ViewModelBase
    {
        public MeasureDetailsWrapper(MeasureDetails model)
        {
            Model = model;
        }

        public MeasureDetails Model { get; private set; }

        public string Name
        {
            get { return Model.Name; }
            set { Model.Name = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Has no setter, so bindings can show the view type but never change it.
        /// </summary>
        public ElementViewType ViewType
        {
            get { return Model.ViewType; }
        }

        public bool JoinDimensionsBetweenMeasureDetailsTabs
        {
            get { return Model.JoinDimensionsBetweenMeasureDetailsTabs; }
            set { Model.JoinDimensionsBetweenMeasureDetailsTabs = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// The three measure switches are the IsEnabled flags of the model's horizontal, vertical
        /// and length parts.
        /// </summary>
        public bool MeasureHorizontally
        {
            get { return Model.HorizontalDetails.IsEnabled; }
            set { Model.HorizontalDetails.IsEnabled = value; OnPropertyChanged(); }
        }

        public bool MeasureVertically
        {
            get { return Model.VerticalDetails.IsEnabled; }
            set { Model.VerticalDetails.IsEnabled = value; OnPropertyChanged(); }
        }

        public bool MeasureLength
        {
            get { return Model.LengthDetails.IsEnabled; }
            set { Model.LengthDetails.IsEnabled = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// The side of horizontal dimensions is a VerticalDirection, and that of vertical
        /// dimensions a HorizontalDirection. Each is stored in its own detail part, and setting a
        /// side leaves the matching measure switch as it is.
        /// </summary>
        public VerticalDirection HorizontalDimensionSide
        {
            get { return Model.HorizontalDetails.HorizontalDimensionSide; }
            set { Model.HorizontalDetails.HorizontalDimensionSide = value; OnPropertyChanged(); }
        }

        public HorizontalDirection VerticalDimensionSide
        {
            get { return Model.VerticalDetails.VerticalDimensionSide; }
            set { Model.VerticalDetails.VerticalDimensionSide = value; OnPropertyChanged(); }
        }
    }
}
