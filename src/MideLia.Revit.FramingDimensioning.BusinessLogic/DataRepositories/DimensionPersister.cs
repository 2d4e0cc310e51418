using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.Repository.Repositories.Interfaces;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.DataRepositories
{
    /// <summary>
    /// Saves the dimensions of one run as a new group of the configuration, so they can be
    /// rebuilt or deleted together later.
    /// </summary>
    public class DimensionPersister : AnnotationGroupPersister
    {
        public DimensionPersister(MeasureConfiguration configuration, IRepository<DimensionGroup> repository)
            : base(configuration, repository)
        {
        }

        /// <summary>
        /// Returns the ID of the new group.
        /// </summary>
        public Guid SaveDimensions(IEnumerable<Dimension> dimensions, IEnumerable<int> elementIds, bool selectionByElements)
        {
            return SaveGroup(dimensions, elementIds, selectionByElements).ID;
        }
    }
}
