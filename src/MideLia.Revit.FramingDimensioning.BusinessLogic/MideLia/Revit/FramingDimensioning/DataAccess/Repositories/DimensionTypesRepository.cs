using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Exceptions;

namespace MideLia.Revit.FramingDimensioning.DataAccess.Repositories
{
    /// <summary>
    /// The dimension types (styles) of a project.
    /// </summary>
    public class DimensionTypesRepository
    {
        private readonly Document _document;

        public DimensionTypesRepository(Document document)
        {
            _document = document;
        }

        public IEnumerable<DimensionType> Get()
        {
            return new FilteredElementCollector(_document).OfClass(typeof(DimensionType)).Cast<DimensionType>().ToList();
        }

        /// <summary>
        /// Throws DimensionTypeNotFoundException when the id is not a dimension type of the project.
        /// </summary>
        public DimensionType GetDimensionType(ElementId id)
        {
            var type = _document.GetElement(id) as DimensionType;
            if (type == null)
            {
                throw new DimensionTypeNotFoundException(id.IntegerValue);
            }

            return type;
        }

        public DimensionType GetDimensionType(string name)
        {
            return Get().FirstOrDefault(t => t.Name == name);
        }
    }
}
