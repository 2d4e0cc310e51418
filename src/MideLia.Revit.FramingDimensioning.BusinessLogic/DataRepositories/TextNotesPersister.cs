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
    public class TextNotesPersister : AnnotationGroupPersister
    {
        public TextNotesPersister(MeasureConfiguration configuration, IRepository<DimensionGroup> repository)
            : base(configuration, repository)
        {
        }

        public void Save(IEnumerable<TextNote> notes, IEnumerable<int> elementIds, bool selectionByElements, Guid groupId)
        {
            SaveGroup(notes ?? Enumerable.Empty<TextNote>(), elementIds, selectionByElements, groupId);
        }
    }
}
