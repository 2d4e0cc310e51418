using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using MideLia.Revit.FramingDimensioning.DataAccess.Repositories;

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Factories
{
    /// <summary>
    /// Points each rule of a loaded configuration at the project's dimension type of the stored
    /// name; a rule whose type the project lacks gets the project's first dimension type (or -1
    /// when it has none) and takes that type's name.
    /// </summary>
    public class MeasureConfigurationRefreshDimensionTypesHelper
    {
        private readonly Document _document;

        public MeasureConfigurationRefreshDimensionTypesHelper(Document document)
        {
            _document = document;
        }

        public void Refresh(MeasureConfiguration configuration, Document document)
        {
            var repository = new DimensionTypesRepository(document ?? _document);
            var types = repository.Get().ToList();
            foreach (var rule in configuration.Rules)
            {
                var type = types.FirstOrDefault(t => t.Name == rule.CommonDetails.DimensionTypeName) ?? types.FirstOrDefault();
                rule.CommonDetails.DimensionTypeId = type != null ? type.Id.IntegerValue : -1;
                if (type != null)
                {
                    rule.CommonDetails.DimensionTypeName = type.Name;
                }
            }
        }
    }
}
