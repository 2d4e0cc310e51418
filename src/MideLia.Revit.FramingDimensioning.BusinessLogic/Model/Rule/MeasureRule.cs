using System;
using System.Collections.Generic;
using System.Linq;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// How the elements of one category (Category, a host category id) or of one element group
    /// (GroupId, when Category is -1) are dimensioned: common details plus one tab per view type.
    /// </summary>
    public class MeasureRule
    {
        public MeasureRule()
        {
            ID = Guid.NewGuid();
            Name = string.Empty;
            Category = -1;
            GroupId = -1;
            CommonDetails = new CommonMeasureDetails();
            MeasureDetails = new List<MeasureDetails>();
        }

        /// <summary>
        /// A rule with one measure-details tab for each of the given view types.
        /// </summary>
        public MeasureRule(IEnumerable<ElementViewType> availableViews) : this()
        {
            MeasureDetails = availableViews
                .Select(v => new MeasureDetails { Name = v.ToString(), ViewType = v })
                .ToList();
        }

        public Guid ID { get; set; }

        public string Name { get; set; }

        public int Category { get; set; }

        public int GroupId { get; set; }

        public bool IsPointBased { get; set; }

        public CommonMeasureDetails CommonDetails { get; set; }

        public List<MeasureDetails> MeasureDetails { get; set; }

        /// <summary>
        /// Whether the rule applies to the element: by category id, or for group rules (Category
        /// -1) by point-based elements when the rule is point based.
        /// </summary>
        public bool Matches(Autodesk.Revit.DB.Element element)
        {
            if (element?.Category == null)
            {
                return false;
            }

            if (Category != -1)
            {
                return element.Category.Id.IntegerValue == Category;
            }

            return IsPointBased && element.Location is Autodesk.Revit.DB.LocationPoint;
        }
    }
}
