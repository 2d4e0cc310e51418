using MideLia.CommonControls.Filtering.Implementations;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using MideLia.Revit.FramingExtensions4D.FilteringPanels.FiltersVM;
using MideLia.Revit.FramingExtensions4D.FilteringPanels.FiltersData;
using Autodesk.Revit.DB.Structure;
using System;

namespace MideLia.Revit.FramingExtensions4D.Forms {
    public partial class DefaultFrameInfoWPF {
        /// <summary>
        /// The property only wraps _additionlVertElementInfo, which is declared elsewhere in this
        /// partial class, so the property and the field always hold the same object.
        /// </summary>
        public AdditionalVerticalInfo AdditionlVertElementInfo { get => _additionlVertElementInfo; set => _additionlVertElementInfo = value; }
        /// <summary>
        /// The tree model is always built for wood wall frames, whatever host type the constructor
        /// receives.
        /// </summary>
        private TreeNodesInfoVM treeInfo = new TreeNodesInfoVM(FrameHostType.WallFrame, StructuralMaterialType.Wood);

        /// <summary>
        /// Used when the DefaultFrameInfo is Being called from selected Wall
        /// </summary>
        private DefaultFrameInfoWPF(FrameHostType ft, TypesFilter typesFilter) {
            _typesFilter = typesFilter;
            _frameType = ft;
        }
        /// <summary>
        /// A new types filter that holds no saved choice, so every type is offered.
        /// </summary>
        private static TypesFilter GetEmptyTypesFilter() {
            return new TypesFilter();
        }
        /// <summary>
        /// This is to refresh the top framings whenever user is adding or updating standard noggings lists
        /// </summary>
        public Action RefreshStandardNoggingManagers = delegate { };
    }
}
