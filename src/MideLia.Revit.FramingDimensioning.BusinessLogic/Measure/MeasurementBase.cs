/*
 * Holds one dimension measurement: the line it is drawn along, the Revit references it measures,
 * its direction and category, and extra directions for the sloped category.
 */
using MideLia.Geometry.Extensions;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Measure.Enums;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Measure;

public class MeasurementBase
{
    public XYZ RealMeasurementDirectionInSlopedStrFraming { get; set; }
    public XYZ PerpendicularToRealMeasurementDirectionInSlopedStrFraming { get; set; }

    public virtual Line MeasureLine { get; set; }
    public virtual ReferenceArray References { get; set; }
    public virtual Dictionary<string, Reference> DuplicateReferences { get; set; }
    public virtual XYZ Direction { get; set; }
    public MeasurementCategory MeasurementCategoryType { get; set; }

    public MeasurementBase()
    {
        Initialize();
    }

    /// <summary>
    /// References and DuplicateReferences start empty and Direction at zero; MeasureLine stays
    /// unset until a caller assigns it.
    /// </summary>
    private void Initialize()
    {
        References = new ReferenceArray();
        DuplicateReferences = new Dictionary<string, Reference>();
        Direction = XYZ.Zero;
    }

    public virtual void MoveTo(XYZ point)
    {
        // Replaces MeasureLine with the line the MoveTo extension returns for the point.
        MeasureLine = MeasureLine.MoveTo(point);
    }

    public bool IsSlopedStrFraming()
    {
        // True only for the Sloped category.
        return MeasurementCategoryType == MeasurementCategory.Sloped;
    }
}
