using System;
using System.Xml.Serialization;
using MideLia.ElementUtils.ReflectionUtils;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Utilities.AppDomainUtils;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// Settings of the noggings (blocking) of a frame, also used for cut opening noggings and for
    /// additional horizontal elements: the member type (from the base), the two arrays of rows,
    /// the placement limits with respect to openings, the diagonal placement, how the noggings
    /// are turned, cut and which frame members they may cross.
    /// </summary>
    [XmlInclude(typeof(VerticalFreeNogingInfo))]
    public class NoggingInfo : CommonTypeInfoBase
    {
        private const string DefaultConfigFileName = "DefaultNoggingInfo.xml";

        public NoggingInfo()
        {
        }

        /// <summary>
        /// Settings of the noggings placed in cut openings: they are placed and rotated by the
        /// slope of the frame.
        /// </summary>
        public NoggingInfo(bool isCutOpeningNogging)
        {
            InsertNoggings = isCutOpeningNogging;
            StudsType = isCutOpeningNogging ? StudType.CutOpeningStud : StudType.NoggingStud;
        }

        /// <summary>
        /// A copy of the settings; the arrays and the option objects are copied too, not shared.
        /// </summary>
        public NoggingInfo(NoggingInfo from)
        {
            if (from == null)
            {
                return;
            }
            ReflectionUtils.CloneObject(this, from);
            Array1 = new ArrayNoggings(from.Array1);
            Array2 = new ArrayNoggings(from.Array2);
            Limits = new NoggingLimits
            {
                PlacementLimits = from.Limits?.PlacementLimits ?? NoggingPlacementLimits.NoLimits,
                JoinOpeningsIfDistanceLessThan = from.Limits?.JoinOpeningsIfDistanceLessThan ?? 0,
                MinLength = from.Limits?.MinLength ?? 0,
                MaxLength = from.Limits?.MaxLength ?? 0
            };
            DiagonalSettings = new DiagonalNoggingSettings
            {
                PlacementType = from.DiagonalSettings?.PlacementType ?? DiagonalNoggingPlacementType.None
            };
            DeleteOtherIntersectedElementsOptions = new DeleteOtherIntersectedElementsOptions
            {
                DeleteOtherElementsThenNoggingIntersectsThemResolveType =
                    from.DeleteOtherIntersectedElementsOptions?.DeleteOtherElementsThenNoggingIntersectsThemResolveType
                    ?? DeleteOtherElementsThenNoggingIntersectsThemResolveType.KeepOtherElements
            };
        }

        /// <summary>
        /// Settings of additional horizontal elements, taking the member type of the given type
        /// settings (e.g. of the top plate).
        /// </summary>
        public NoggingInfo(CommonTypeInfoBase typeInfo, bool isAdditionalElement, bool insertNoggings)
        {
            ReflectionUtils.CloneObject(this, typeInfo);
            InsertNoggings = insertNoggings;
            StudsType = isAdditionalElement ? StudType.HorAdditionalElementStud : StudType.NoggingStud;
            InitAdditionaTabs();
        }

        public StudType StudsType { get; set; } = StudType.NoggingStud;

        public bool InsertNoggings { get; set; } = true;

        public bool RotateBySlope { get; set; } = true;

        /// <summary>
        /// The nogging depth is taken from the core layer.
        /// </summary>
        public bool UseCoreData { get; set; } = true;

        public bool ExtendEnds { get; set; }

        public BridgingCutType CutType { get; set; } = BridgingCutType.None;

        public BridgingCutType CutEndsType { get; set; } = BridgingCutType.None;

        public BraceAddPossiton AddToSide { get; set; } = BraceAddPossiton.NONE;

        public ExternalInternalType ExternalInternalType { get; set; } = ExternalInternalType.ByHostNormal;

        public bool CrossDiagonalCrippleStuds { get; set; }

        public bool CrossVerticalCrippleStuds { get; set; }

        public bool CrossTopBottomToStud { get; set; }

        /// <summary>
        /// Noggings too long for a bay are shortened to fit instead of left out.
        /// </summary>
        public bool UseShortNoggings { get; set; } = true;

        /// <summary>
        /// Every second nogging of a row is moved by the array offset (staggered rows).
        /// </summary>
        public bool UseAlternatingOffset { get; set; }

        /// <summary>
        /// Number of bays (spaces between studs) a nogging spans; 0 where noggings are not laid
        /// by bays (free vertical noggings, cut opening noggings).
        /// </summary>
        public int NumberOfBays { get; set; }

        public ArrayNoggings Array1 { get; set; } = new ArrayNoggings();

        public ArrayNoggings Array2 { get; set; } = new ArrayNoggings();

        public NoggingLimits Limits { get; set; } = new NoggingLimits();

        public DiagonalNoggingSettings DiagonalSettings { get; set; } = new DiagonalNoggingSettings();

        public DeleteOtherIntersectedElementsOptions DeleteOtherIntersectedElementsOptions { get; set; } =
            new DeleteOtherIntersectedElementsOptions();

        /// <summary>
        /// The default nogging settings kept in the tools folder; new default settings when the
        /// file is missing or cannot be read.
        /// </summary>
        public static NoggingInfo GetConfig()
        {
            try
            {
                string path = ApplicationData.GetFileNameInToolsFolder(DefaultConfigFileName, false);
                if (System.IO.File.Exists(path))
                {
                    if (ApplicationData.DeserializeXmlFromPath(typeof(NoggingInfo), path) is NoggingInfo stored)
                    {
                        stored.InitAdditionaTabs();
                        return stored;
                    }
                }
            }
            catch
            {
            }
            return new NoggingInfo();
        }

        /// <summary>
        /// Gives settings read from an older file the option objects it did not hold.
        /// </summary>
        public void InitAdditionaTabs()
        {
            if (Array1 == null)
            {
                Array1 = new ArrayNoggings();
            }
            if (Array2 == null)
            {
                Array2 = new ArrayNoggings();
            }
            if (Limits == null)
            {
                Limits = new NoggingLimits();
            }
            if (DiagonalSettings == null)
            {
                DiagonalSettings = new DiagonalNoggingSettings();
            }
            if (DeleteOtherIntersectedElementsOptions == null)
            {
                DeleteOtherIntersectedElementsOptions = new DeleteOtherIntersectedElementsOptions();
            }
        }
    }
}
