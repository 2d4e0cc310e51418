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
    /// Saves the text notes made beside a dimension group under that group's ID, so deleting the
    /// group's ID removes both.
    /// </summary>
    public class TextNotesPersister
    {
        private readonly MeasureConfiguration _configuration;
        private readonly IRepository<DimensionGroup> _repository;

        public TextNotesPersister(MeasureConfiguration configuration, IRepository<DimensionGroup> repository)
        {
            _configuration = configuration;
            _repository = repository;
        }

        public void Save(IEnumerable<TextNote> notes, IEnumerable<int> elementIds, bool selectionByElements, Guid groupId)
        {
            var noteList = (notes ?? Enumerable.Empty<TextNote>()).Where(n => n != null).ToList();
            _repository.Save(new DimensionGroup
            {
                ID = groupId,
                ConfigID = _configuration.ID,
                ConfigName = _configuration.Name,
                IsSelectionByElements = selectionByElements,
                Elements = elementIds.ToList(),
                Annotations = noteList.Select(n => n.Id.IntegerValue).ToList(),
                ViewId = noteList.Select(n => n.OwnerViewId.IntegerValue).FirstOrDefault()
            });
        }
    }
}
