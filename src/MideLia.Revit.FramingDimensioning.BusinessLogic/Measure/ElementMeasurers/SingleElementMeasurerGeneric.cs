/*
 * Measures one Revit element with a single rule: each call builds a fresh generic measurer on the
 * held UI document, sets its dimensioner's dimension type from the repository by the rule's type
 * id, and returns the dimensions it produces.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.ElementExtentions;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using MideLia.Revit.FramingDimensioning.DataAccess.Repositories;

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers
{
    public class SingleElementMeasurerGeneric : IElementMeasurer<Element>
    {
        private DocumentContainer _docH;
        private ElementMeasureRule _measurementRule;
        private DimensionTypesRepository _dimensionTypeProvider;

        public SingleElementMeasurerGeneric(DocumentContainer docH, ElementMeasureRule rule, DimensionTypesRepository dimensionTypeProvider)
        {
            _docH = docH;
            _measurementRule = rule;
            _dimensionTypeProvider = dimensionTypeProvider;
        }

        public IEnumerable<Dimension> Measure(Element item)
        {
            IList<Dimension> result = null;
            if (item != null)
            {
                // Because the measurer is rebuilt per call, the dimension type is looked up again
                // by the rule's id each time.
                var measurer =
                    new ElementMeasurerGeneric(_docH.UiDoc)
                    {
                        Dimensioner =
                        {
                            DimensionType =
                                _dimensionTypeProvider.GetDimensionType(_measurementRule.DimensionType.Id)
                        }
                    };
                result = measurer.MeasureElement(item, _measurementRule);
            }

            // A null item yields null rather than an empty list, so callers must check for null
            // before iterating.
            return result;
        }
    }
}
