using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Measure
{
    /// <summary>
    /// Places the measured lines in the view and draws them; returns the dimensions and, through
    /// notes, any text notes made beside them.
    /// </summary>
    public interface IMeasurementManager
    {
        IList<Dimension> Draw(SystemMeasurementInfo measurements, Dimensioner dimensioner, out IList<TextNote> notes);
    }
}
