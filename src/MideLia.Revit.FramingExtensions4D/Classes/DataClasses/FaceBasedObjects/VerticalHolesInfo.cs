using System.Collections.Generic;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects
{
    /// <summary>
    /// Settings of the face-based elements placed on a frame: vertical service holes, details on
    /// the horizontal members (plates) or details on the studs. The element type comes from the
    /// base; the kind follows StudsType. Besides the main tab there are four further tabs of the
    /// same kind (shown as II to V), each with its own settings.
    /// </summary>
    public class VerticalHolesInfo : CommonTypeInfoBase
    {
        /// <summary>
        /// The number of further tabs besides the main one.
        /// </summary>
        public const int AdditionalTabCount = 4;

        public VerticalHolesInfo()
        {
        }

        public VerticalHolesInfo(StudType studType)
        {
            StudsType = studType;
        }

        public StudType StudsType { get; set; } = StudType.VerHoleElement;

        /// <summary>
        /// The elements are placed (again) when the frame is updated; else only by the separate
        /// add-details command.
        /// </summary>
        public bool UpdateHolesPositions { get; set; } = true;

        /// <summary>
        /// The elements were placed by the separate add-details command.
        /// </summary>
        public bool UseAddDetailsCommand { get; set; }

        public List<VerticalHolesInfo> AdditionalTabs { get; set; } = new List<VerticalHolesInfo>();

        /// <summary>
        /// Makes sure the four further tabs exist, of the kind given by the flags (details on
        /// horizontals, details on studs, or vertical holes). Existing tabs keep their settings
        /// and only take the kind.
        /// </summary>
        public void InitAdditionalTabs(bool isDetailsOnHorizontal, bool isDetailsOnStud)
        {
            var kind = isDetailsOnStud
                ? StudType.DetailsOnStud
                : isDetailsOnHorizontal ? StudType.DetailsOnHorizontal : StudType.VerHoleElement;
            StudsType = kind;
            if (AdditionalTabs == null)
            {
                AdditionalTabs = new List<VerticalHolesInfo>();
            }
            for (var i = 0; i < AdditionalTabCount; i++)
            {
                if (AdditionalTabs.Count <= i)
                {
                    AdditionalTabs.Add(new VerticalHolesInfo(kind) { UpdateHolesPositions = UpdateHolesPositions });
                }
                else if (AdditionalTabs[i] == null)
                {
                    AdditionalTabs[i] = new VerticalHolesInfo(kind) { UpdateHolesPositions = UpdateHolesPositions };
                }
                else
                {
                    AdditionalTabs[i].StudsType = kind;
                }
                AdditionalTabs[i].AdditionalTabs = null;
            }
        }
    }
}
