/*
 * Stores cripple placement options for joined openings as plain get/set properties with no logic
 * or validation, so any value, including zero or negative counts, offsets and spacings, is kept
 * exactly as given.
 */
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using MideLia.ElementExtentions;
using MideLia.CommonUtils;
using MideLia.GeometryAnalyzer.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using MideLia.Revit.FramingExtensions4D.Classes.Utils.Views;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening
{
    public class JoinedCrippleSettings
    {
       
        private CrippleType _panelType;
        private CrippleSpacingType _spacingType;
        private bool _diagonalPlacing;
        private double _diagonalOffset;
        
        /// <summary>
        /// A new instance starts with StudCount 2, DistributeBySpacing true and Spacing 2.0. The
        /// other settings start at their type defaults: false, zero or the zero-valued enum.
        /// </summary>
        private int _studCount = 2;
        private bool _distributeBySpacing = true;
        private double _spacing = 2.0;
        private bool _topCripplesPlacingByVirtualHeader;
        /// <summary>
        /// Start offset and rotation are auto-properties, while the other settings go through
        /// explicit backing fields.
        /// </summary>
        public double StartOffset { get; set; }
        public bool Rotate180 { get; set; }

        public JoinedCrippleSettings()
        {
            
        }

        public CrippleType PanelType { get => _panelType; set => _panelType = value; }
        public CrippleSpacingType SpacingType { get => _spacingType; set => _spacingType = value; }
        public bool DiagonalPlacing { get => _diagonalPlacing; set => _diagonalPlacing = value; }
        public double DiagonalOffset { get => _diagonalOffset; set => _diagonalOffset = value; }
        public int StudCount { get => _studCount; set => _studCount = value; }
        public bool DistributeBySpacing { get => _distributeBySpacing; set => _distributeBySpacing = value; }
        public double Spacing { get => _spacing; set => _spacing = value; }
       
        public bool TopCripplesPlacingByVirtualHeader { get => _topCripplesPlacingByVirtualHeader; set => _topCripplesPlacingByVirtualHeader = value; }
    }
}
