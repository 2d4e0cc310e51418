using Autodesk.Revit.DB;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Walls;
using MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins
{
    /// <summary>
    /// The part the join editors (F, L and V ends, T junctions) share: the rows are built from one
    /// connection settings object and written back into the same object.
    /// The kinds differ only in which setting groups they show (their JoinTypeInfo) and in the
    /// flags of the row groups, which they override.
    /// </summary>
    public abstract class JoinInfoVMBase : RotatableConnectionBaseVM
    {
        private readonly WallJoinType _joinType;
        private readonly JoinTypeInfo _joinTypeInfo;
        private RotatableConnectionBase _config;

        protected JoinInfoVMBase(WallJoinType joinType, JoinTypeInfo joinTypeInfo, TypesFilter typesFilter, bool enableAdvancedForWood)
            : base(typesFilter, enableAdvancedForWood)
        {
            _joinType = joinType;
            _joinTypeInfo = joinTypeInfo;
        }

        /// <summary>
        /// The join type of the edited settings.
        /// </summary>
        protected WallJoinType JoinType
        {
            get { return _joinType; }
        }

        /// <summary>
        /// The frame end offset rows also show the recalculation by the connection angle.
        /// </summary>
        protected virtual bool RecalculateByConnectionAngleIsVisible
        {
            get { return false; }
        }

        /// <summary>
        /// The block rows are those of an L join.
        /// </summary>
        protected virtual bool IsLJoin
        {
            get { return false; }
        }

        /// <summary>
        /// Rows of the link to the joined wall.
        /// </summary>
        protected virtual void CreateLinkToWallRows()
        {
            CreateLinkToWallRuleParameters();
        }

        /// <summary>
        /// Builds the rows of the given settings.
        /// </summary>
        protected void Build(Document doc, BeamTypesCahce beamCache, ConfigurationType ct, RotatableConnectionBase config,
            FrameEndType endType, bool isInstanceConfiguration)
        {
            _config = config;
            Init(doc, beamCache, ct, config, GLOBAL_STATE.GetCurrentStructuralMaterialType(), _joinType, isInstanceConfiguration);
            var jti = _joinTypeInfo;
            CreateFrameEndOffsetRuleParameters(RecalculateByConnectionAngleIsVisible);
            CreateSideStudOffsetRuleParameters(jti, endType);
            SetSideStudOffsetRuleParametersVisibility(jti, endType);
            CreateLinkToWallRows();
            CreateBlockRuleParameters(jti, IsLJoin);
            SetBlockingRuleParametersVisibility(jti);
            if (config.CustomConnection != null)
            {
                CreateCustomJoinRuleParameters();
            }
        }

        /// <summary>
        /// Writes the rows back into the settings they were built from and returns them.
        /// </summary>
        protected RotatableConnectionBase WriteBack(Document doc)
        {
            this.doc = doc;
            UpdateFrameEndOffsetRuleParameters();
            UpdateSideStudOffsetRuleParameters();
            UpdateBlockRuleParameters();
            UpdateLinkToWallRuleParameters();
            return _config;
        }

        /// <summary>
        /// Copies the settings the rows were built from into the given defaults, unless they are
        /// missing or the rows were built from them.
        /// </summary>
        protected void CopyInto(RotatableConnectionBase target)
        {
            if (target == null || ReferenceEquals(target, _config))
            {
                return;
            }
            // The rows were built from other settings: the defaults take their values.
            foreach (var property in typeof(RotatableConnectionBase).GetProperties())
            {
                if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0)
                {
                    property.SetValue(target, property.GetValue(_config));
                }
            }
        }
    }
}
