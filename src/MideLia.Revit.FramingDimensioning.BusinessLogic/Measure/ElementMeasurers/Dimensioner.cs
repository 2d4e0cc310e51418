using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers
{
    /// <summary>
    /// Draws a placed measurement as a dimension in the view. DimensionType, when set, is used for
    /// every dimension; otherwise the style asked for by the caller, else the document's default.
    /// </summary>
    public class Dimensioner
    {
        public DimensionType DimensionType { get; set; }

        /// <summary>
        /// Null when the measurement has fewer than two references or no line yet.
        /// </summary>
        public Dimension Create(View view, Measurement measurement, DimensionType ruleDimensionType = null)
        {
            if (measurement.TotalSegements < 1 || measurement.MeasureLine == null)
            {
                return null;
            }

            var document = view.Document;
            var type = DimensionType ?? ruleDimensionType;
            return type != null
                ? document.Create.NewDimension(view, measurement.MeasureLine, measurement.References, type)
                : document.Create.NewDimension(view, measurement.MeasureLine, measurement.References);
        }
    }
}
