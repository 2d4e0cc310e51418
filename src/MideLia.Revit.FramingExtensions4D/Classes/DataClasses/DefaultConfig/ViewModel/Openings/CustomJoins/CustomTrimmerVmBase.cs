using System;
using Autodesk.Revit.DB;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.CustomJoins
{
    /// <summary>
    /// The editor of the custom trimmer studs at one side of an opening (the counterpart of the
    /// custom king editor). Whether king studs stand at that side is asked each time through the
    /// given function, so it follows the king configuration as it is being edited.
    /// </summary>
    public class CustomTrimmerVmBase : CustomJoinVmBase
    {
        private readonly Func<bool> _kingStudsPresent;

        public CustomTrimmerVmBase(CustomConnectionBase customConnection, bool extendEndsEnabled, StudType studType,
            bool isInstanceConfiguration, TypesFilter typesFilter, Document doc, bool isLeft, Func<bool> kingStudsPresent)
            : base(customConnection, extendEndsEnabled, studType, isInstanceConfiguration, typesFilter, doc, isLeft,
                FrameOpeningType.StandardOpening, WallJoinType.F)
        {
            _kingStudsPresent = kingStudsPresent;
            // The caption is "Custom " plus the localized trimmer name plus the side, for example
            // "Custom Trimmer Left".
            GroupName = "Trimmer";
            DisplayName = "Custom " + FramingLocalizationUtils.GetString("globalCaptionTrimmer") + (isLeft ? " Left" : " Right");
        }

        /// <summary>True when king studs stand at this side of the opening (false when unknown).</summary>
        public bool KingStudsPresent => _kingStudsPresent != null && _kingStudsPresent();
    }
}
