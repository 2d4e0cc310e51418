using System;
using System.Collections.Generic;

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Model.DTOs
{
    /// <summary>
    /// A saved set of dimensions (or text notes) made in one run: the configuration it was made
    /// with, the measured elements (empty when the whole view was measured), the view and the ids
    /// of the annotations drawn.
    /// </summary>
    public class DimensionGroup
    {
        public DimensionGroup()
        {
            ID = Guid.NewGuid();
            ConfigName = string.Empty;
            Elements = new List<int>();
            Annotations = new List<int>();
        }

        public Guid ID { get; set; }

        public Guid ConfigID { get; set; }

        public string ConfigName { get; set; }

        public int ViewId { get; set; }

        public bool IsSelectionByElements { get; set; }

        public List<int> Elements { get; set; }

        public List<int> Annotations { get; set; }
    }
}
