/*
 * Holds one rule's measurement settings (a name, a view type, a cross-tab joining flag, grouping
 * options, and separate horizontal, vertical and length settings), with every nested settings
 * object created at construction.
 */
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    public class MeasureDetails
    {
        #region Construcrors
        public MeasureDetails()
        {
            Initialize();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Each nested settings object gets its own new instance, so callers can set their members
        /// without null checks; the public setters can still replace them or set them to null
        /// later.
        /// </summary>
        private void Initialize()
        {
            HorizontalDetails = new MeasurementDetails();
            VerticalDetails = new MeasurementDetails();
            LengthDetails = new MeasurementDetails();
            Grouping = new GroupingConfiguration();
        }
        #endregion

        #region Properties
        public string Name { get; set; }
        public ElementViewType ViewType { get; set; }
        public bool JoinDimensionsBetweenMeasureDetailsTabs { get; set; }
        public GroupingConfiguration Grouping { get; set; }
        public MeasurementDetails HorizontalDetails { get; set; }
        public MeasurementDetails VerticalDetails { get; set; }
        public MeasurementDetails LengthDetails { get; set; }
        #endregion
    }

}
