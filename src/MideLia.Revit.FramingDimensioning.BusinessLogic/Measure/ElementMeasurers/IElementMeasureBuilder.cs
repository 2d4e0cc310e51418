using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers
{
    /// <summary>
    /// Works out what to measure on the elements in a view: a MeasurementInfo per rule tab, with
    /// its dimension lines not yet placed.
    /// </summary>
    public interface IElementMeasureBuilder
    {
        SystemMeasurementInfo Build(IEnumerable<Element> elements, View view);
    }
}
