using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The tool options a frame is made with: how plates are mitered, cut and rotated, which
    /// elements cut which, how cripples are aligned, how the first and last stud gaps are found,
    /// how the frame reacts to an attached top, and which short members are left out.
    /// </summary>
    public class ToolsSettings
    {
        // Plates.
        public bool? MitterTopBottomPlates { get; set; } = false;
        public bool ApplyMitterOffToWallToolMitterTopBottomPlates { get; set; }
        public bool? MitterSideStudPlates { get; set; } = false;
        public bool CutTopBottomPlates { get; set; } = true;
        public bool InverseTopBottomPlateCut { get; set; }
        public TopBottomPlateOnFacePlaneRotation RotatePlateByHostFace { get; set; } = TopBottomPlateOnFacePlaneRotation.TopAndBottomPlate;
        public RightSideRotateType BottomPlateRotateType { get; set; } = RightSideRotateType.None;

        /// <summary>
        /// How members on the right side of an element are turned.
        /// </summary>
        public RightSideRotateType RightSideRotateType { get; set; } = RightSideRotateType.Rotate;
        public bool WriteLeftRightToRightSideRotateType { get; set; }
        public BeamZJustification ZJustification { get; set; } = BeamZJustification.Center;
        public bool TopPlateAllowOnlyOnSloped { get; set; }
        public bool TopPlateAllowOnlyOnHorizontal { get; set; }
        public bool BottomPlateAllowOnlyOnSloped { get; set; }
        public bool BottomPlateAllowOnlyOnHorizontal { get; set; }
        public bool TopCoverAllowOnlySloped { get; set; }
        public bool TopCoverAllowOnlyOnHorizontal { get; set; }
        public bool BottomPadAllowOnlyOnSloped { get; set; }
        public bool BottomPadAllowOnlyOnHorizontal { get; set; }
        public bool PrioritizeTopBottomCutSegmentsCorrectBugResolutionWhenHasDifferentHorSlopedOffset { get; set; }

        // Cutting and joining.
        public bool? DissallowJoins { get; set; } = true;
        public bool CutBeams { get; set; }
        public bool UseCopingOrCutting { get; set; }
        public double CopingDistance { get; set; }
        public bool CutOnlyWithSameFrameBeams { get; set; } = true;
        public bool CutPartHostWithFrameElements { get; set; }
        public bool CutLogEnds { get; set; } = true;

        // Layout.
        public bool FrameLayersByCurrentLayerProfile { get; set; }
        public bool CalculateDL { get; set; } = true;
        public bool EnableTopSlopedOffset { get; set; }
        public bool RecalculateOpeningProfileAfterOffset { get; set; }
        public bool? RecalculateFirstLastStudSpacing { get; set; }
        public bool AllowFirstLastSpacingBiggerThenStudSpacing { get; set; }
        public bool RecalculateVConnections { get; set; } = true;
        public bool ReactIfFrameHostTopIsAttachedExteriorWall { get; set; } = true;
        public bool ReactIfFrameHostTopIsAttachedInteriorWall { get; set; }
        public bool EnableFormulasForWoodElements { get; set; }

        /// <summary>
        /// Siding is split at an opening only when at least this width remains beside it.
        /// </summary>
        public double SplitSidingIfRemainingWidthLessThen { get; set; }

        // Openings.
        public bool? AutoAllignCripplesWithStuds { get; set; } = false;
        public bool AutoAllignCriplesWithNearestLeftStud { get; set; }
        public bool ConnectLongNoggingToInternalOpeningElement { get; set; }
        public bool SelectTopSupportConfigurationByCombinedJoinedOpeningWidth { get; set; }
        public OpeningSizeLimits OpeningSizeLimits { get; set; } = new OpeningSizeLimits();

        /// <summary>
        /// Top and bottom trimmers shorter than their minimal lengths are deleted when this is on.
        /// </summary>
        public bool DeleteTooShortTrimmers { get; set; } = true;
        public double MinimalTopTrimmerCutLength { get; set; }
        public double MinimalBottomTrimmerCutLength { get; set; }

        /// <summary>
        /// The length below which a trimmer of the kind is deleted: the top or bottom minimal
        /// length, or 0 when short trimmers are kept or the kind has no minimal length.
        /// </summary>
        public double GetMinimalDistanceWithDeleteSetting(StudType studType)
        {
            if (!DeleteTooShortTrimmers)
            {
                return 0;
            }
            switch (studType)
            {
                case StudType.TrimmerStud:
                case StudType.TopTrimmerStud:
                    return MinimalTopTrimmerCutLength;
                case StudType.BottomTrimmerStud:
                    return MinimalBottomTrimmerCutLength;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Keeps these options as the user's last edited tool options, in ToolsSettings.xml of the
        /// tools folder.
        /// </summary>
        public void Persist()
        {
            MideLia.Utilities.AppDomainUtils.ApplicationData.SerializeXmlWithPath(this,
                MideLia.Utilities.AppDomainUtils.ApplicationData.GetFileNameInToolsFolder("ToolsSettings.xml", false));
        }
    }
}
