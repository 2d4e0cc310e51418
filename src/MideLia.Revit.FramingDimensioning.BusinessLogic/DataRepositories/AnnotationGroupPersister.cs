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
    /// Saves the annotations (dimensions, text notes) made by one run of a configuration as a
    /// group of that configuration: the measured elements, the annotations and their view.
    /// </summary>
    public abstract class AnnotationGroupPersister
    {
        private readonly MeasureConfiguration _configuration;
        private readonly IRepository<DimensionGroup> _repository;

        protected AnnotationGroupPersister(MeasureConfiguration configuration, IRepository<DimensionGroup> repository)
        {
            _configuration = configuration;
            _repository = repository;
        }

        /// <summary>
        /// Saves the group of the annotations (null ones left out) under groupId, or under a new
        /// ID when none is given, and returns it.
        /// </summary>
        protected DimensionGroup SaveGroup(IEnumerable<Element> annotations, IEnumerable<int> elementIds, bool selectionByElements,
            Guid? groupId = null)
        {
            var annotationList = annotations.Where(a => a != null).ToList();
            var group = new DimensionGroup
            {
                ConfigID = _configuration.ID,
                ConfigName = _configuration.Name,
                IsSelectionByElements = selectionByElements,
                Elements = elementIds.ToList(),
                Annotations = annotationList.Select(a => a.Id.IntegerValue).ToList(),
                ViewId = annotationList.Select(a => a.OwnerViewId.IntegerValue).FirstOrDefault()
            };
            if (groupId.HasValue)
            {
                group.ID = groupId.Value;
            }
            _repository.Save(group);
            return group;
        }
    }
}
