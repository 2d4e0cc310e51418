using System;
using System.Collections.Generic;
using System.Linq;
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
    public class DimensionPersister
    {
        private readonly MeasureConfiguration _configuration;
        private readonly IRepository<DimensionGroup> _repository;

        public DimensionPersister(MeasureConfiguration configuration, IRepository<DimensionGroup> repository)
        {
            _configuration = configuration;
            _repository = repository;
        }

        /// <summary>
        /// Returns the ID of the new group.
        /// </summary>
        public Guid SaveDimensions(IEnumerable<Dimension> dimensions, IEnumerable<int> elementIds, bool selectionByElements)
        {
            var dimensionList = dimensions.Where(d => d != null).ToList();
            var group = new DimensionGroup
            {
                ConfigID = _configuration.ID,
                ConfigName = _configuration.Name,
                IsSelectionByElements = selectionByElements,
                Elements = elementIds.ToList(),
                Annotations = dimensionList.Select(d => d.Id.IntegerValue).ToList(),
                ViewId = dimensionList.Select(d => d.OwnerViewId.IntegerValue).FirstOrDefault()
            };
            _repository.Save(group);
            return group.ID;
        }
    }
}
