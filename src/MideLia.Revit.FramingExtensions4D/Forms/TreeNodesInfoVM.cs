/*
 * Builds the captions, tree icons, preview-image names and visibility flags for the nodes of a
 * framing settings tree, one preset per configuration kind, and pushes them onto the live tree.
 * Each preset starts from a fresh instance whose field initializers and parameterless constructor
 * give wall-frame wood defaults. Static factories then chain and overwrite those values, so later
 * assignments win: Siding builds on Log, and VerticalSiding and Batten build on Siding. SetTo
 * copies node values onto real tree tabs matched by TAG, SetTabNames renames the rule providers
 * under each tab, and GetPreviewImage maps a tag and stud type to a preview name using Ct and Ft.
 */
using System.Linq;
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using MideLia.Revit.Extentions;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.WPFStyles.ObservableCollections;
using Config = MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace MideLia.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// Holds one TreeNodeInfoVM per tree node, plus the frame host type and configuration type that
    /// decide how preview names are prefixed. The node objects are plain references.
    /// SetTo(TreeNodesInfoVM) hands the same objects to another instance, so editing a node through
    /// one instance is seen by the other.
    /// </summary>
    public class TreeNodesInfoVM
    {
        /// <summary>
        /// Starts as FloorFrame, but the parameterized constructor always assigns it.
        /// GetPreviewImage reads it only when Ct is Wood, to decide on the "Floor" prefix.
        /// </summary>
        private FrameHostType _ft = FrameHostType.FloorFrame;
        /// <summary>
        /// Left at the enum's default value until a factory or SetTo assigns it. GetPreviewImage
        /// and SetTabNames both read it, so an instance built only through a constructor uses that
        /// default member for prefixes and tab names.
        /// </summary>
        private Config.ConfigurationType ct;
        /// <summary>
        /// Plain get and set with no validation and no change notification. SetTo and GetFloorInfo
        /// assign it directly.
        /// </summary>
        public FrameHostType Ft
        {
            get
            {
                return _ft;

            }
            set
            {
                _ft = value;
            }
        }
        /// <summary>
        /// Read by GetPreviewImage to choose the prefix and passed by SetTabNames into every
        /// tab-name lookup. Changing it after SetTabNames has run does not rename existing tabs
        /// until SetTabNames is called again.
        /// </summary>
        public Config.ConfigurationType Ct
        {
            get
            {
                return ct;

            }
            set
            {
                ct = value;
            }
        }


        /// <summary>
        /// Each node field is created by its initializer with a caption, a pack URI for the tree
        /// icon and two string keys. The nodes are rebuilt for each new instance, so two presets
        /// never share nodes unless SetTo copies the references across. Captions come from
        /// FramingLocalizationUtils at construction time, so a later change of UI language does not
        /// reach an existing instance.
        /// </summary>
        private TreeNodeInfoVM _commonSettings = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionCommonSettings", ""),
            @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Common_Settings.png",
            "CommonSettings", "WallFrame");
        public TreeNodeInfoVM CommonSettings
        {
            get
            {
                return _commonSettings;

            }
            set
            {
                _commonSettings = value;
            }
        }
        /// <summary>
        /// The literal caption is always replaced by the parameterless constructor, which the other
        /// constructor chains to. It is never shown as written.
        /// </summary>
        private TreeNodeInfoVM _wallFraming = new TreeNodeInfoVM("Wall Framing",
            @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Common_Settings.png",
            "WallFraming", "OpeningFrame");
        public TreeNodeInfoVM WallFraming
        {
            get
            {
                return _wallFraming;

            }
            set
            {
                _wallFraming = value;
            }
        }
        private TreeNodeInfoVM _windowFraming = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionWindowFraming", ""),
            @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Window_Framing.png",
            "WindowFraming", @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Window_Framing.png");
        public TreeNodeInfoVM WindowFraming
        {
            get
            {
                return _windowFraming;

            }
            set
            {
                _windowFraming = value;
            }
        }
        private TreeNodeInfoVM _doorFraming = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionDoorFraming", ""),
            @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Door_Framing.png",
            "DoorFraming", "DoorFraming");
        public TreeNodeInfoVM DoorFraming
        {
            get
            {
                return _doorFraming;

            }
            set
            {
                _doorFraming = value;
            }
        }
        private TreeNodeInfoVM _openingFraming = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionOpeningFraming", ""),
            @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Opening_Framing.png", "OpeningFraming", "OpeningFrame");
        public TreeNodeInfoVM OpeningFraming
        {
            get
            {
                return _openingFraming;

            }
            set
            {
                _openingFraming = value;
            }
        }
        /// <summary>
        /// The English captions of this node and the T connection below are overwritten by the
        /// parameterless constructor with localized texts.
        /// </summary>
        private TreeNodeInfoVM _lConnection = new TreeNodeInfoVM("L Connection", @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\L_Connections.png", "LConnection", "OpeningFrame");
        public TreeNodeInfoVM LConnection
        {
            get
            {
                return _lConnection;

            }
            set
            {
                _lConnection = value;
            }
        }
        private TreeNodeInfoVM _tConnection = new TreeNodeInfoVM("T Connection", @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\T_Connections.png", "TConnection", "OpeningFrame");
        public TreeNodeInfoVM TConnection
        {
            get
            {
                return _tConnection;

            }
            set
            {
                _tConnection = value;
            }
        }
        /// <summary>
        /// The parameterless constructor replaces this caption with the text for a different key,
        /// "globalCaptionFConnection".
        /// </summary>
        private TreeNodeInfoVM _fConnection = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionFreeEndConnection", ""),
            @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Free_End_Connection.png", "FConnection", "OpeningFrame");
        public TreeNodeInfoVM FConnection
        {
            get
            {
                return _fConnection;

            }
            set
            {
                _fConnection = value;
            }
        }
        /// <summary>
        /// The parameterless constructor assigns the text for this same key again, so the visible
        /// caption does not change.
        /// </summary>
        private TreeNodeInfoVM _vConnection = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionVConnectionTree", ""),
            @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\V_Connections.png", "VConnection", "OpeningFrame");
        public TreeNodeInfoVM VConnection
        {
            get
            {
                return _vConnection;

            }
            set
            {
                _vConnection = value;
            }
        }
        /// <summary>
        /// Visibility differs per preset. GetFloorInfo and GetSidingInfo show it, and GetLogInfo
        /// hides it. GetNailerInfo leaves it at its initial value.
        /// </summary>
        private TreeNodeInfoVM _ridge = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionRidgeStud", ""),
            @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Ridge.png", "Ridge", "OpeningFrame");
        public TreeNodeInfoVM Ridge
        {
            get
            {
                return _ridge;

            }
            set
            {
                _ridge = value;
            }
        }
        /// <summary>
        /// For steel, the constructor swaps this node's icon and resets its keys to bridging
        /// values. For non-wall hosts it swaps the icon again, to the floor variant.
        /// SetTo(collection) applies this node to both a "Nogging" tab and a "Bridging" tab.
        /// </summary>
        private TreeNodeInfoVM _nogging = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionNogging1", ""), @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Noging.png", "Nogging", "Nogging");
        public TreeNodeInfoVM Nogging
        {
            get
            {
                return _nogging;

            }
            set
            {
                _nogging = value;
            }
        }
        /// <summary>
        /// Receives both the "Nogging2" and the "Bridging2" tabs in SetTo(collection). The
        /// constructor sets its preview name to "Bridging" for every material, not only steel.
        /// </summary>
        private TreeNodeInfoVM _nogging2 = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionNogging2", ""), @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Noging.png", "Nogging", "Bridging");
        public TreeNodeInfoVM Nogging2
        {
            get
            {
                return _nogging2;

            }
            set
            {
                _nogging2 = value;
            }
        }
        /// <summary>
        /// Its caption is reset by GetSidingInfo and then again by GetBattenInfo. As a result,
        /// Batten presets end with the vertical nogging caption, while Siding ends with the
        /// vertical siding caption on walls and the longitudinal flooring caption on floors.
        /// </summary>
        private TreeNodeInfoVM _verticalNogging = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionVerticalNoggingTree", ""), @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\SecondaryNoging.png", "Nogging", "SecondaryNoggingNotAlternating");
        public TreeNodeInfoVM VerticalNogging
        {
            get
            {
                return _verticalNogging;

            }
            set
            {
                _verticalNogging = value;
            }
        }
        /// <summary>
        /// GetFloorInfo gives it a floor-specific caption. GetSidingInfo shows it, while GetLogInfo
        /// and GetNailerInfo hide it.
        /// </summary>
        private TreeNodeInfoVM _cutOpenings = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("tabHorizontalServiceHoles", ""), @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\CutOpenings.png", "Nogging", "HorizontalServiceHoles");
        public TreeNodeInfoVM CutOpenings
        {
            get
            {
                return _cutOpenings;

            }
            set
            {
                _cutOpenings = value;
            }
        }
        /// <summary>
        /// The one detail node that GetLogInfo, GetNailerInfo and GetSidingInfo all explicitly
        /// show. SetTabNames leaves the providers under the "HorAdditionalElements" tab unrenamed.
        /// </summary>
        private TreeNodeInfoVM _horAdditionalElements = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("treeHorizontalAdditionalElements", ""),
            @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\AddHor.png", "Nogging", "AddHorElement");
        public TreeNodeInfoVM HorAdditionalElements
        {
            get
            {
                return _horAdditionalElements;

            }
            set
            {
                _horAdditionalElements = value;
            }
        }
        /// <summary>
        /// The real tab for this node carries the tag "VerHoleElements", not the property name.
        /// That is the string that SetTo(collection) and SetTabNames match on.
        /// </summary>
        private TreeNodeInfoVM _vertHolesElements = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("tabVerticalServiceHoles", ""),
            @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\VerticalHoles.png", "Nogging", "AddVerHoles");
        public TreeNodeInfoVM VertHolesElements
        {
            get
            {
                return _vertHolesElements;

            }
            set
            {
                _vertHolesElements = value;
            }
        }
        /// <summary>
        /// Uses the vertical-holes icon and shares its last key with _detailsOnHorElements.
        /// GetFloorInfo later gives it the floor details-on-horizontal icon.
        /// </summary>
        private TreeNodeInfoVM _detailsOnStud = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("tabDetailsOnStud", ""), @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\VerticalHoles.png", "Nogging", "AddDetailsonHorizontal");
        public TreeNodeInfoVM DetailsOnStud
        {
            get
            {
                return _detailsOnStud;
            }
            set
            {
                _detailsOnStud = value;
            }
        }
        /// <summary>
        /// Hidden by the Log, Nailer and Siding presets. Under the "DetailsOnHorElements" tag,
        /// SetTabNames also skips its providers.
        /// </summary>
        private TreeNodeInfoVM _detailsOnHorElements = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("tabDetailsOnHorizontal", ""), @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\DetailsOnHorizontal.png", "Nogging", "AddDetailsonHorizontal");
        public TreeNodeInfoVM DetailsOnHorElements
        {
            get
            {
                return _detailsOnHorElements;

            }
            set
            {
                _detailsOnHorElements = value;
            }
        }
        /// <summary>
        /// GetFloorInfo assigns the caption for this same key again, so floors and walls show the
        /// same text.
        /// </summary>
        private TreeNodeInfoVM _verAdditionalElements = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionAdditionalStud", ""), @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\AddVer.png", "Nogging", "AddVerElement");
        public TreeNodeInfoVM VerAdditionalElements
        {
            get
            {
                return _verAdditionalElements;

            }
            set
            {
                _verAdditionalElements = value;
            }
        }
        /// <summary>
        /// Hidden by Log and Nailer. GetSidingInfo shows it after its floor and wall branches, so
        /// the Siding, VerticalSiding and Batten presets all end with it visible.
        /// </summary>
        private TreeNodeInfoVM _brace = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionBracing", ""), @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Bracing.png", "Brace", "Bracing");
        public TreeNodeInfoVM Brace
        {
            get
            {
                return _brace;

            }
            set
            {
                _brace = value;
            }
        }
        /// <summary>
        /// Builds a preset for the given host and material on top of the parameterless defaults.
        /// For any host other than WallFrame, it first adopts every node of GetFloorInfo by
        /// reference, which also sets Ct to Wood and Ft to FloorFrame whatever ft was. The material
        /// then touches only the two nogging nodes. For example, a FloorFrame steel host ends with
        /// the steel TAG and preview on Nogging but the floor nogging icon, because the floor block
        /// runs last.
        /// </summary>
        public TreeNodesInfoVM(FrameHostType ft, StructuralMaterialType mt = StructuralMaterialType.Wood)
            : this()
        {
            // Assigned before the floor copy, so the wall case keeps it. For non-wall hosts, SetTo
            // overwrites it with the FloorFrame value carried by the floor preset.
            Ft = ft;
            // GetFloorInfo builds a throwaway instance through the parameterless constructor, so
            // there is no recursion into this constructor. Only its node objects and its Ct and Ft
            // are kept.
            if (ft != FrameHostType.WallFrame)
                GetFloorInfo().SetTo(this);
            // Steel swaps both nogging nodes to the bridging icon. The writes go to whichever node
            // objects this instance holds at this point, which for non-wall hosts are the ones
            // just copied from the floor preset.
            if (mt == StructuralMaterialType.Steel)
            {
                _nogging.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Bridging.png";
                _nogging.TAG = "Nogging";
                _nogging.PreviewResourceImage = "Bridging";

                _nogging2.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Bridging.png";
                _nogging2.TAG = "Nogging";
            }
            // Runs for every material and host. On a floor host, it replaces the "Floor"-prefixed
            // name that GetFloorInfo gave Nogging2 with plain "Bridging".
            _nogging2.PreviewResourceImage = "Bridging";
            // Placed after the steel block, so on non-wall hosts the floor icons win over the
            // steel bridging icons. The TAG and preview name set for steel remain.
            if (ft != FrameHostType.WallFrame)
            {
                _nogging.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\FloorFrame\Noging.png";
                _nogging2.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\FloorFrame\ContinuousNoging.png";
            }
        }
        /// <summary>
        /// Runs after all field initializers and gives the baseline captions every factory starts
        /// from. It reads GLOBAL_STATE, so the wall framing caption depends on the host kind and
        /// roof state current when the instance is made, not on Ft.
        /// </summary>
        public TreeNodesInfoVM()
        {
            // Built as the host-kind string, a space, then the localized framing word.
            _wallFraming.DisplayName = GLOBAL_STATE.GetFrameHostString() + " " + FramingLocalizationUtils.GetString("globalCaptionFraming", "");
            // For roofs, the combined caption above is discarded in favour of a single
            // roof-specific text.
            if (GLOBAL_STATE.IsRoof())
            {
                _wallFraming.DisplayName = FramingLocalizationUtils.GetString("globalCaptionStudTopBottomPlateTreeNodeTextRoof", "");
            }
            // Replaces the English literals given to L and T in their initializers. It also gives
            // FConnection a different key than its initializer used.
            LConnection.DisplayName = FramingLocalizationUtils.GetString("globalCaptionLConnection", "");
            TConnection.DisplayName = FramingLocalizationUtils.GetString("globalCaptionTConnection", "");
            VConnection.DisplayName = FramingLocalizationUtils.GetString("globalCaptionVConnectionTree", "");
            FConnection.DisplayName = FramingLocalizationUtils.GetString("globalCaptionFConnection", "");
        }
        /// <summary>
        /// Builds the wood floor preset from a fresh default instance. It applies floor icons to
        /// every node and floor captions to the detail nodes, hides the door and the L, T and V
        /// connections, and prefixes "Floor" to the preview names of the framing, connection and
        /// nogging nodes. It sets Ft and Ct directly, because the parameterless constructor it uses
        /// assigns neither. The constructor calls it for every non-wall host and keeps its nodes,
        /// Ct and Ft through SetTo.
        /// </summary>
        public static TreeNodesInfoVM GetFloorInfo()
        {
            // Must be the parameterless constructor. The parameterized one would call GetFloorInfo
            // again for a non-wall host.
            TreeNodesInfoVM res = new TreeNodesInfoVM();
            res.Ft = FrameHostType.FloorFrame;
            res.Ct = Config.ConfigurationType.Wood;
            // Icons are pack URIs to WPF resources in the plugin assembly. Nothing here checks the
            // path; a wrong one only shows when the tree image loads.
            res.CommonSettings.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\FloorFrame\Common_Settings.png";
            res.WallFraming.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\FloorFrame\Wall_Framing.png";
            res.WindowFraming.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\FloorFrame\Window_Framing.png";
            res.DoorFraming.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\FloorFrame\Door_Framing.png";
            res.OpeningFraming.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\FloorFrame\Opening_Framing.png";
            res.LConnection.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\FloorFrame\L_Connections.png";
            res.TConnection.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\FloorFrame\T_Connections.png";
            res.FConnection.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\FloorFrame\Free_End_Connection.png";
            res.VConnection.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\FloorFrame\V_Connections.png";
            res.Ridge.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\FloorFrame\Ridge.png";
            res.Nogging.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\FloorFrame\Noging.png";
            res.Nogging2.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\FloorFrame\ContinuousNoging.png";
            // In the floor preset, VerticalNogging uses the same continuous-nogging icon as
            // Nogging2.
            res.VerticalNogging.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\FloorFrame\ContinuousNoging.png";

            res.Brace.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\FloorFrame\Bracing.png";
            res.HorAdditionalElements.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\FloorFrame\AddHor.png";
            res.VerAdditionalElements.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\FloorFrame\AddVer.png";
            res.CutOpenings.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\FloorFrame\CutOpenings.png";
            res.DetailsOnHorElements.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\FloorFrame\DetailsOnHorizontal.png";
            // DetailsOnStud reuses the details-on-horizontal icon on floors.
            res.DetailsOnStud.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\FloorFrame\DetailsOnHorizontal.png";
            res.VertHolesElements.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\FloorFrame\VerticalHoles.png";


            // CommonSettings is not part of the prefix block below, so this fixed name is final
            // for the floor preset.
            res.CommonSettings.PreviewResourceImage = "FloorWallFrame";

            // Detail nodes get floor-specific caption keys. VerAdditionalElements keeps the key it
            // was created with.
            res.VerAdditionalElements.DisplayName = FramingLocalizationUtils.GetString("globalCaptionAdditionalStud", "");
            res.DetailsOnStud.DisplayName = FramingLocalizationUtils.GetString("tabDetailsOnStudFloor", "");
            res.DetailsOnHorElements.DisplayName = FramingLocalizationUtils.GetString("tabDetailsOnHorizontalFloor", "");
            res.CutOpenings.DisplayName = FramingLocalizationUtils.GetString("tabHorizontalServiceHolesFloor", "");
            res.VertHolesElements.DisplayName = FramingLocalizationUtils.GetString("tabVerticalServiceHolesFloor", "");

            // WindowFraming and Ridge are forced visible. FConnection and OpeningFraming keep
            // their initial visibility.
            res.WindowFraming.IsVisible = true;
            res.DoorFraming.IsVisible = false;
            res.Ridge.IsVisible = true;
            res.LConnection.IsVisible = false;
            res.TConnection.IsVisible = false;
            res.VConnection.IsVisible = false;
            // The floor preset uses a ridge caption from a key separate from the wall caption.
            res.Ridge.DisplayName = FramingLocalizationUtils.GetString("globalCaptionRidgeStudFloor", "");

            // Each line turns a preview name X into "FloorX"; for example, "Bridging" would become
            // "FloorBridging". Running the block twice on one instance would give "FloorFloorX",
            // so it runs once, on the fresh instance created above.
            string FLOORTAG = "Floor";
            res.WallFraming.PreviewResourceImage = FLOORTAG + res.WallFraming.PreviewResourceImage;
            res.WindowFraming.PreviewResourceImage = FLOORTAG + res.WindowFraming.PreviewResourceImage;
            res.DoorFraming.PreviewResourceImage = FLOORTAG + res.DoorFraming.PreviewResourceImage;
            res.OpeningFraming.PreviewResourceImage = FLOORTAG + res.OpeningFraming.PreviewResourceImage;
            res.LConnection.PreviewResourceImage = FLOORTAG + res.LConnection.PreviewResourceImage;
            res.TConnection.PreviewResourceImage = FLOORTAG + res.TConnection.PreviewResourceImage;
            res.FConnection.PreviewResourceImage = FLOORTAG + res.FConnection.PreviewResourceImage;
            res.VConnection.PreviewResourceImage = FLOORTAG + res.VConnection.PreviewResourceImage;
            res.Ridge.PreviewResourceImage = FLOORTAG + res.Ridge.PreviewResourceImage;
            res.Nogging.PreviewResourceImage = FLOORTAG + res.Nogging.PreviewResourceImage;
            res.Nogging2.PreviewResourceImage = FLOORTAG + res.Nogging2.PreviewResourceImage;
            res.VerticalNogging.PreviewResourceImage = FLOORTAG + res.VerticalNogging.PreviewResourceImage;
            // Brace is assigned its own value, so it keeps an unprefixed preview name.
            // CommonSettings and the detail nodes are also left without the prefix.
            res.Brace.PreviewResourceImage = res.Brace.PreviewResourceImage;

            return res;
        }

        /// <summary>
        /// Builds the wood-log preset on a wall-frame wood instance, so no floor values are
        /// involved and Ft stays WallFrame. It swaps in the log icon set, points most preview names
        /// at "LogOpeningFrame", shows all four connections and hides brace, ridge and most detail
        /// nodes. GetSidingInfo, and through it the vertical-siding and batten presets, start from
        /// this result, so changes here reach all of them.
        /// </summary>
        public static TreeNodesInfoVM GetLogInfo(FrameHostType ft)
        {
            // Passing WallFrame skips the floor copy in the constructor. With the default wood
            // material the steel block is skipped too, leaving only the Nogging2 "Bridging"
            // preview, which is overwritten below.
            TreeNodesInfoVM res = new TreeNodesInfoVM(FrameHostType.WallFrame);
            // GetPreviewImage maps WoodLog to the "Log" prefix. GetSidingInfo replaces this value
            // with Siding, which maps to the same prefix.
            res.Ct = Config.ConfigurationType.WoodLog;
            res.CommonSettings.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Log\Common_Settings.png";
            res.CommonSettings.PreviewResourceImage = "LogWallFrame";
            res.WallFraming.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Log\Wall_Framing.png";
            res.WindowFraming.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Log\Window_Framing.png";
            res.WindowFraming.PreviewResourceImage = "LogOpeningFrame";
            res.DoorFraming.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Log\Door_Framing.png";
            res.DoorFraming.PreviewResourceImage = "LogOpeningFrame";
            res.OpeningFraming.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Log\Opening_Framing.png";
            res.OpeningFraming.PreviewResourceImage = "LogOpeningFrame";
            res.LConnection.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Log\L_Connections.png";
            res.TConnection.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Log\T_Connections.png";
            res.FConnection.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Log\Free_End_Connection.png";
            res.VConnection.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Log\V_Connections.png";
            res.Ridge.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Log\Ridge.png";
            res.Nogging.PreviewResourceImage = "LogOpeningFrame";
            res.Nogging.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Log\Noging.png";
            res.Nogging2.PreviewResourceImage = "LogOpeningFrame";
            res.Nogging2.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Log\Noging.png";
            res.VerticalNogging.PreviewResourceImage = "LogOpeningFrame";
            res.VerticalNogging.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Log\SecondaryNoging.png";
            // This literal caption overrides the localized nogging caption. GetSidingInfo replaces
            // it again.
            res.Nogging.DisplayName = "Wood Log";
            res.Brace.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Log\Bracing.png";

            // All four connections end visible. Among the detail nodes, only HorAdditionalElements
            // stays visible after the block below.
            res.Brace.IsVisible = false;
            res.Ridge.IsVisible = false;
            res.LConnection.IsVisible = true;
            res.TConnection.IsVisible = true;
            res.VConnection.IsVisible = true;
            res.FConnection.IsVisible = true;

            res.CutOpenings.IsVisible = false;
            res.HorAdditionalElements.IsVisible = true;
            res.DetailsOnStud.IsVisible = false;
            res.VerAdditionalElements.IsVisible = false;
            res.VertHolesElements.IsVisible = false;
            res.DetailsOnHorElements.IsVisible = false;

            // Runs after the earlier assignment, so the door preview ends as
            // "LogWallFraming_Bottom_Plate_Cut" rather than "LogOpeningFrame". GetPreviewImage
            // builds the same name for a "Bottom_Plate_Cut" tag with a bottom stud.
            res.DoorFraming.PreviewResourceImage = "LogWallFraming_Bottom_Plate_Cut";
            res.LConnection.PreviewResourceImage = "LogOpeningFrame";
            res.TConnection.PreviewResourceImage = "LogOpeningFrame";
            res.FConnection.PreviewResourceImage = "LogOpeningFrame";
            res.VConnection.PreviewResourceImage = "LogOpeningFrame";

            // Also runs later than the earlier assignment, so Nogging2 ends with the generic
            // nogging icon rather than the log one.
            res.Nogging2.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Noging.png";
            return res;
        }
        /// <summary>
        /// Get Tree Info for NailerBase and OpeningNailerBase
        /// </summary>
        public static TreeNodesInfoVM GetNailerInfo(FrameHostType ft, Config.ConfigurationType cf)
        {
            // Starts from a plain wall-frame wood instance. Unlike GetLogInfo, it does not reset
            // connection visibility, so L, V and F keep their initial values. Ct comes from the
            // caller, so GetPreviewImage takes its prefix from cf, and a value that its switch
            // does not list yields no prefix.
            TreeNodesInfoVM res = new TreeNodesInfoVM(FrameHostType.WallFrame);
            res.Ct = cf;
            res.CommonSettings.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Nail\Common_Settings.png";
            // Both nogging nodes get the same nailer icon. VerticalNogging gets the secondary one.
            res.CommonSettings.PreviewResourceImage = "NailerWallFrame";
            res.WallFraming.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Nail\Wall_Framing.png";
            res.WindowFraming.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Nail\Window_Framing.png";
            res.DoorFraming.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Nail\Door_Framing.png";
            res.OpeningFraming.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Nail\Opening_Framing.png";
            res.LConnection.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Nail\L_Connections.png";
            res.TConnection.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Nail\T_Connections.png";
            res.FConnection.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Nail\Free_End_Connection.png";
            res.VConnection.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Nail\V_Connections.png";
            res.Ridge.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Nail\Ridge.png";
            res.Nogging.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Nail\Noging.png";
            res.Nogging2.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Nail\Noging.png";
            res.VerticalNogging.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Nail\SecondaryNoging.png";
            res.Brace.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Nail\Bracing.png";

            // Brace is hidden and both nogging nodes are shown, whatever their initial flags were.
            res.Brace.IsVisible = false;
            res.Nogging.IsVisible = true;
            res.Nogging2.IsVisible = true;
            // The later assignment in this method overrides this one, so TConnection ends visible.
            res.TConnection.IsVisible = false;

            res.DetailsOnStud.IsVisible = false;
            res.CutOpenings.IsVisible = false;
            res.HorAdditionalElements.IsVisible = true;
            res.VerAdditionalElements.IsVisible = false;
            res.VertHolesElements.IsVisible = false;
            res.DetailsOnHorElements.IsVisible = false;
            // Final value for TConnection in the nailer preset.
            res.TConnection.IsVisible = true;
            return res;
        }
        /// <summary>
        /// Get Tree Info for VerticalSiding
        /// </summary>
        public static TreeNodesInfoVM GetVerticalSidingInfo(FrameHostType ft)
        {
            // Calls GetSidingInfo, which calls GetLogInfo. Ct passes through WoodLog and Siding
            // before this method sets VerticalSiding, and only that last value decides the
            // "VerticalSiding" prefix in GetPreviewImage.
            TreeNodesInfoVM res = GetSidingInfo(ft);
            res.Ct = Config.ConfigurationType.VerticalSiding;
            res.CommonSettings.PreviewResourceImage = "VerticalSidingWallFrame";

            // The opening and connection nodes share one vertical-siding preview. VConnection
            // keeps "LogOpeningFrame" from GetSidingInfo and GetLogInfo.
            res.OpeningFraming.PreviewResourceImage = "VerticalSidingOpeningFrame";
            res.FConnection.PreviewResourceImage = "VerticalSidingOpeningFrame";
            res.LConnection.PreviewResourceImage = "VerticalSidingOpeningFrame";
            res.TConnection.PreviewResourceImage = "VerticalSidingOpeningFrame";
            // On floors, this replaces the "LogOpeningFrame" preview that GetSidingInfo gave the
            // door.
            res.DoorFraming.PreviewResourceImage = "VerticalSidingWallFraming_Bottom_Plate_Cut";
            res.Nogging2.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Noging.png";

            // The nogging previews return to the log name, overriding "NoggingNotAlternating",
            // which GetSidingInfo gives Nogging2 on walls.
            res.Nogging.PreviewResourceImage = "LogOpeningFrame";
            res.Nogging2.PreviewResourceImage = "LogOpeningFrame";
            // The next line assigns the same property again, so VerticalNogging ends with the
            // VerticalNoging icon.
            res.VerticalNogging.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\VerticalSiding\Noging.png";
            res.VerticalNogging.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\VerticalSiding\VerticalNoging.png";
            // CommonSettings ends with the same icon as VerticalNogging, replacing any icon
            // GetSidingInfo chose.
            res.CommonSettings.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\VerticalSiding\VerticalNoging.png";



            return res;
        }
        /// <summary>
        /// Get Tree Info for Siding and FlooringBase
        /// </summary>
        public static TreeNodesInfoVM GetSidingInfo(FrameHostType ft)
        {
            // Builds on the log preset. Ct becomes Siding, which GetPreviewImage treats like
            // WoodLog and maps to the "Log" prefix. Ft is not changed, so even a floor call
            // returns Ft equal to WallFrame. The floor look comes only from the Floor_Flooring
            // icons and the visibility set in the first branch.
            TreeNodesInfoVM res = GetLogInfo(ft);
            res.Ct = Config.ConfigurationType.Siding;
            res.CommonSettings.PreviewResourceImage = "SidingWallFrame";
            // Replaces the literal "Wood Log" caption that GetLogInfo set.
            res.Nogging.DisplayName = FramingLocalizationUtils.GetString("enumFrameLayerTypeSiding", "Horizontal Siding");
            res.VerticalNogging.DisplayName = FramingLocalizationUtils.GetString("globalCaptionVerticalSiding", "");
            // For floors, the door, the L, T and V connections and the brace are hidden, while the
            // window, free end, Nogging2 and VerticalNogging are shown. The nogging nodes are also
            // renamed for flooring.
            if (ft != FrameHostType.WallFrame)
            {
                res.CommonSettings.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Floor_Flooring\Common_Settings.png";
                res.CommonSettings.PreviewResourceImage = "FlooringWallFrame";
                res.WallFraming.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Floor_Flooring\Wall_Framing.png";
                res.WindowFraming.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Floor_Flooring\Window_Framing.png";
                res.WindowFraming.PreviewResourceImage = "LogOpeningFrame";
                res.DoorFraming.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Floor_Flooring\Door_Framing.png";
                res.DoorFraming.PreviewResourceImage = "LogOpeningFrame";
                res.OpeningFraming.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Floor_Flooring\Opening_Framing.png";
                res.OpeningFraming.PreviewResourceImage = "LogOpeningFrame";
                res.LConnection.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Floor_Flooring\L_Connections.png";
                res.TConnection.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Floor_Flooring\T_Connections.png";
                res.FConnection.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Floor_Flooring\Free_End_Connection.png";
                res.VConnection.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Floor_Flooring\V_Connections.png";
                res.Ridge.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Floor_Flooring\Ridge.png";
                res.Nogging.PreviewResourceImage = "LogOpeningFrame";
                // Both nogging nodes use the common-settings icon of the flooring set.
                // VerticalNogging gets its own flooring icon.
                res.Nogging.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Floor_Flooring\Common_Settings.png";
                res.Nogging2.PreviewResourceImage = "LogOpeningFrame";
                res.Nogging2.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Floor_Flooring\Common_Settings.png";
                res.VerticalNogging.PreviewResourceImage = "LogOpeningFrame";
                res.VerticalNogging.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Floor_Flooring\FLFlooring.png";
                // Literal caption. GetBattenInfo does not change Nogging2's caption on floors, so
                // a floor batten preset keeps it.
                res.Nogging2.DisplayName = "Flooring";
                res.Brace.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Floor_Flooring\Bracing.png";
                res.CommonSettings.PreviewResourceImage = "FlooringWallFrame";

                res.WallFraming.IsVisible = true;
                res.WindowFraming.IsVisible = true;
                res.DoorFraming.IsVisible = false;
                res.LConnection.IsVisible = false;
                res.FConnection.IsVisible = true;
                res.VConnection.IsVisible = false;
                res.TConnection.IsVisible = false;
                res.Nogging2.IsVisible = true;
                // This hide is undone by the common block after the branches, so the brace ends
                // visible.
                res.Brace.IsVisible = false;
                res.VerticalNogging.IsVisible = true;
                // Overrides the vertical siding caption set a few lines above, and the next line
                // overrides the nogging caption as well.
                res.VerticalNogging.DisplayName = FramingLocalizationUtils.GetString("glocalCaptionLongitudinalFlooring", "");
                res.Nogging.DisplayName = FramingLocalizationUtils.GetString("glocalCaptionTransverseFlooring", "");

                // Only these three detail nodes switch to floor-frame icons. The other detail
                // nodes keep their wall icons.
                res.VerAdditionalElements.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\FloorFrame\AddVer.png";
                res.HorAdditionalElements.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\FloorFrame\AddHor.png";
                res.CutOpenings.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\FloorFrame\CutOpenings.png";
            }
            else
            {
                // VerticalNogging's icon is set twice in this branch, and the later assignment,
                // the VerticalNoging icon, wins.
                res.VerticalNogging.PreviewResourceImage = "VerticalSidingOpeningFrame";
                res.VerticalNogging.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\VerticalSiding\Noging.png";
                // Gives the second nogging its own preview name, distinct from the
                // "LogOpeningFrame" set by GetLogInfo.
                res.Nogging2.PreviewResourceImage = "NoggingNotAlternating";
                res.Nogging2.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Noging.png";
                res.VerticalNogging.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\VerticalSiding\VerticalNoging.png";
                // These preview names repeat the values GetLogInfo already set.
                res.DoorFraming.PreviewResourceImage = "LogWallFraming_Bottom_Plate_Cut";
                res.LConnection.PreviewResourceImage = "LogOpeningFrame";
                res.TConnection.PreviewResourceImage = "LogOpeningFrame";
                res.FConnection.PreviewResourceImage = "LogOpeningFrame";
                res.VConnection.PreviewResourceImage = "LogOpeningFrame";

                // VConnection is not touched here and stays visible from GetLogInfo.
                res.LConnection.IsVisible = true;
                res.FConnection.IsVisible = true;
                res.TConnection.IsVisible = true;
            }

            // Runs after both branches and so overrides them. Brace and ridge end visible even on
            // floors, where the branch hid the brace.
            res.CutOpenings.IsVisible = true;
            res.Ridge.IsVisible = true;
            res.HorAdditionalElements.IsVisible = true;
            res.VerAdditionalElements.IsVisible = true;
            res.Brace.IsVisible = true;

            // These three detail nodes end hidden in every siding-based preset, on walls and
            // floors alike.
            res.DetailsOnStud.IsVisible = false;
            res.VertHolesElements.IsVisible = false;
            res.DetailsOnHorElements.IsVisible = false;

            return res;
        }

        /// <summary>
        /// Get Tree Info for Batten and OpeningBattenBase
        /// </summary>
        public static TreeNodesInfoVM GetBattenInfo(FrameHostType ft)
        {
            // Builds on the siding preset. For non-wall hosts, the Floor_Flooring values are the
            // starting point and are then replaced by the Floor_Batten set. Ct becomes Batting,
            // which gives the "Batten" prefix in GetPreviewImage.
            TreeNodesInfoVM res = GetSidingInfo(ft);
            res.Ct = Config.ConfigurationType.Batting;
            // Overwrites the "FlooringWallFrame" value GetSidingInfo sets on floors. The floor
            // branch below then sets its own name.
            res.CommonSettings.PreviewResourceImage = "SidingWallFrame";
            res.Nogging.DisplayName = "Horizontal Siding";
            // All these previews point at one batten image before the floor branch refines L, T
            // and F.
            res.WindowFraming.PreviewResourceImage = "BattenOpeningFrame";
            res.DoorFraming.PreviewResourceImage = "BattenOpeningFrame";
            res.OpeningFraming.PreviewResourceImage = "BattenOpeningFrame";
            res.Nogging.PreviewResourceImage = "BattenOpeningFrame";
            res.Nogging2.PreviewResourceImage = "BattenOpeningFrame";
            res.VerticalNogging.PreviewResourceImage = "BattenOpeningFrame";
            res.LConnection.PreviewResourceImage = "BattenOpeningFrame";
            res.TConnection.PreviewResourceImage = "BattenOpeningFrame";
            res.FConnection.PreviewResourceImage = "BattenOpeningFrame";
            res.VConnection.PreviewResourceImage = "BattenOpeningFrame";
            // Floor battens hide the L and T connections and Nogging2, and show the wall framing,
            // free end and VerticalNogging.
            if (ft != FrameHostType.WallFrame)
            {
                res.CommonSettings.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Floor_Batten\Common_Settings.png";
                res.WallFraming.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Floor_Batten\Wall_Framing.png";
                res.WindowFraming.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Floor_Batten\Window_Framing.png";
                res.DoorFraming.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Floor_Batten\Door_Framing.png";
                res.OpeningFraming.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Floor_Batten\Opening_Framing.png";
                res.LConnection.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Floor_Batten\L_Connections.png";
                res.TConnection.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Floor_Batten\T_Connections.png";
                res.FConnection.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Floor_Batten\Free_End_Connection.png";
                res.VConnection.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Floor_Batten\V_Connections.png";
                res.Ridge.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Floor_Batten\Ridge.png";
                res.Nogging.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Floor_Batten\Noging.png";
                res.Nogging2.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Floor_Batten\Noging.png";
                // VerticalNogging takes the floor-frame continuous-nogging icon, not one from the
                // Floor_Batten set.
                res.VerticalNogging.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\FloorFrame\ContinuousNoging.png";
                res.Brace.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Floor_Batten\Bracing.png";




                res.CommonSettings.PreviewResourceImage = "BattenWallFrame";
                // Literal caption for floors. The wall branch uses localized nailer captions
                // instead.
                res.Nogging.DisplayName = "Batten";
                // Overrides the generic batten preview for three connections. VConnection keeps
                // "BattenOpeningFrame".
                res.LConnection.PreviewResourceImage = "BattenFreeEnd";
                res.TConnection.PreviewResourceImage = "BattenFreeEnd";
                res.FConnection.PreviewResourceImage = "BattenFreeEnd";
                res.WallFraming.IsVisible = true;
                res.LConnection.IsVisible = false;
                res.FConnection.IsVisible = true;
                res.TConnection.IsVisible = false;
                // Nogging2, which GetSidingInfo shows, is hidden for floor battens.
                res.Nogging2.IsVisible = false;
                res.VerticalNogging.IsVisible = true;
            }
            else
            {
                // On walls, the captions switch to horizontal nailer texts and the icons to the
                // nailer set.
                res.VerticalNogging.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Log\SecondaryNoging.png";
                res.Nogging.DisplayName = FramingLocalizationUtils.GetString("globalCaptionHorizontalNailer", "");
                res.Nogging2.DisplayName = FramingLocalizationUtils.GetString("globalCaptionHorizontalNailer2", "");
                // The next line assigns the same property again, so the HorizontalNailer icon is
                // final.
                res.Nogging.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Noging.png";
                res.Nogging.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\HorizontalNailer\Noging.png";

                // CommonSettings uses the same icon as Nogging.
                res.CommonSettings.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\HorizontalNailer\Noging.png";
                res.Nogging2.ResourceImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Noging.png";

                res.CommonSettings.PreviewResourceImage = "HorizontalNailerWallFrame";
                // T and V keep the visibility set by GetSidingInfo and GetLogInfo.
                res.LConnection.IsVisible = true;
                res.FConnection.IsVisible = true;
            }

            // Applied after both branches, so it replaces the siding or flooring caption of
            // VerticalNogging for walls and floors alike.
            res.VerticalNogging.DisplayName = FramingLocalizationUtils.GetString("globalCaptionVerticalNoggingTree", "");

            return res;
        }

        /// <summary>
        /// Copies the current tree info onto the given one
        /// </summary>
        /// <param name="TreeInfo">Tree info that receives the values</param>
        public void SetTo(TreeNodesInfoVM TreeInfo)
        {
            // A null target is ignored. Values are copied by reference, so after the call both
            // instances hold the same TreeNodeInfoVM objects. A later change to, say, the target's
            // Nogging icon also changes the source's. The constructor relies on this to adopt the
            // floor preset's nodes.
            if (TreeInfo != null)
            {
                // Ct and Ft are copied too, so the target's GetPreviewImage prefix follows the
                // source's.
                TreeInfo.Ct = this.Ct;
                TreeInfo.Ft = this.Ft;
                // Whole node objects are replaced, not their fields, so any node the target held
                // before is dropped from it.
                TreeInfo.CommonSettings = this.CommonSettings;
                TreeInfo.WallFraming = this.WallFraming;
                TreeInfo.WindowFraming = this.WindowFraming;
                TreeInfo.DoorFraming = this.DoorFraming;
                TreeInfo.OpeningFraming = this.OpeningFraming;
                TreeInfo.LConnection = this.LConnection;
                TreeInfo.TConnection = this.TConnection;
                TreeInfo.FConnection = this.FConnection;
                TreeInfo.VConnection = this.VConnection;
                TreeInfo.Ridge = this.Ridge;
                TreeInfo.Nogging = this.Nogging;
                TreeInfo.Nogging2 = this.Nogging2;
                TreeInfo.VerticalNogging = this.VerticalNogging;
                TreeInfo.Brace = this.Brace;

                // The detail nodes are copied as well. A node left out of this list would keep the
                // target's own wall defaults.
                TreeInfo.CutOpenings = this.CutOpenings;
                TreeInfo.HorAdditionalElements = this.HorAdditionalElements;
                TreeInfo.VerAdditionalElements = this.VerAdditionalElements;
                TreeInfo.VertHolesElements = this.VertHolesElements;
                TreeInfo.DetailsOnHorElements = this.DetailsOnHorElements;
                TreeInfo.DetailsOnStud = this.DetailsOnStud;
            }
        }

        /// <summary>
        /// This method get tree nodes values for realy tree nodes
        /// </summary>
        /// <param name="TreeTabs">Real tree nodes</param>
        internal void SetTo(ObservableCollectionEx<NameIRuleParameterProviderExtended> TreeTabs)
        {
            // Each lookup runs in its own try block, so one failing node does not stop the rest. A
            // null TreeTabs makes every FirstOrDefault throw, which is swallowed, so nothing is
            // applied. FirstOrDefault takes the first tab with the tag and leaves later duplicates
            // untouched. A missing tag yields null, which the private overload ignores.
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "CommonSettings"), this.CommonSettings);
            }
            catch
            {

            }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "WallFraming"), this.WallFraming);
            }
            catch
            {

            }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "WindowFraming"), this.WindowFraming);
            }
            catch
            {

            }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "DoorFraming"), this.DoorFraming);
            }
            catch
            {

            }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "OpeningFraming"), this.OpeningFraming);
            }
            catch
            {

            }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "LConnection"), this.LConnection);
            }
            catch
            {

            }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "TConnection"), this.TConnection);
            }
            catch
            {

            }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "FConnection"), this.FConnection);
            }
            catch
            {

            }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "VConnection"), this.VConnection);
            }
            catch
            {

            }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "Ridge"), this.Ridge);
            }
            catch
            {

            }
            try
            {
                // Nogging is applied here and again for the "Bridging" tag below, so whichever of
                // the two tags the tree uses gets the same caption, icon and visibility.
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "Nogging"), this.Nogging);
            }
            catch
            {

            }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "Nogging2"), this.Nogging2);
            }
            catch
            {

            }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "VerticalNogging"), this.VerticalNogging);
            }
            catch
            {

            }
            try
            {
                // The "Bridging" and "Bridging2" tabs receive the same values as "Nogging" and
                // "Nogging2", so one preset drives either naming of those tabs.
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "Bridging"), this.Nogging);
            }
            catch
            {

            }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "Bridging2"), this.Nogging2);
            }
            catch
            {

            }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "CutOpenings"), this.CutOpenings);
            }
            catch
            {

            }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "Brace"), this.Brace);
            }
            catch
            {

            }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "HorAdditionalElements"), this.HorAdditionalElements);
            }
            catch
            {

            }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "VerAdditionalElements"), this.VerAdditionalElements);
            }
            catch
            {

            }
            try
            {
                // The real tab's tag is "VerHoleElements", which differs from the property name
                // VertHolesElements.
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "VerHoleElements"), this.VertHolesElements);
            }
            catch
            {

            }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "DetailsOnHorElements"), this.DetailsOnHorElements);
            }
            catch
            {

            }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "DetailsOnStud"), this.DetailsOnStud);
            }
            catch
            {

            }
        }

        /// <summary>
        /// This method just for set one element
        /// </summary>
        /// <param name="realNode">Real tree node</param>
        /// <param name="nodeInfo">Node info to apply</param>
        private void SetTo(NameIRuleParameterProviderExtended realNode, TreeNodeInfoVM nodeInfo)
        {
            // A null realNode, which means the tag was not found, does nothing. A null nodeInfo
            // throws on its first read, before anything is written, and is caught, so the real
            // node keeps its old values.
            try
            {
                if (realNode != null)
                {
                    // Caption and icon are always applied. Visibility is applied only under the
                    // condition below.
                    realNode.Name = nodeInfo.DisplayName;
                    realNode.ImageResourceName = nodeInfo.ResourceImage;
                    // When OPEN_ALL_TREE is set, visibility stays as the real node has it, so
                    // nodes a preset hides are still shown.
                    if (!GLOBAL_SETTINGS.OPEN_ALL_TREE)
                    {
                        realNode.IsVisible = nodeInfo.IsVisible;
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// This method just for get treeinfo.PreviewResourceImage for given tag
        /// </summary>
        /// <param name="tag">Tree node tag</param>
        /// <param name="studType">Stud type</param>
        /// <returns>Preview image name</returns>
        public string GetPreviewImage(string tag, StudType studType)
        {
            // Builds the name in two steps: a prefix from Ct (and from Ft for Wood), then a suffix
            // from the tag and stud type. For example, Ct Batting with tag "DoorFraming" and
            // KingStud gives "BattenDoorFraming_King_Studs". Ct Wood on a wall host with tag
            // "Ridge" and TopStud gives "WallFraming_Top_Plate". Configuration types the switch
            // does not list keep an empty prefix.
            string previewNamePrefix = "";


            // This local copy shadows the field of the same name. Only Ct is read here, and Ft is
            // read separately in the Wood case.
            Config.ConfigurationType ct = Ct;
            switch (ct)
            {
                // VerticalSiding has its own prefix, while the presets built on GetSidingInfo for
                // other Ct values share the log one.
                case Config.ConfigurationType.VerticalSiding:
                    {
                        previewNamePrefix = "VerticalSiding";
                        break;
                    }
                // WoodLog and Siding share the "Log" prefix, matching the "Log" names their
                // presets store.
                case Config.ConfigurationType.WoodLog:
                case Config.ConfigurationType.Siding:
                    {
                        previewNamePrefix = "Log";
                        break;
                    }
                case Config.ConfigurationType.Batting:
                    {
                        previewNamePrefix = "Batten";
                        break;
                    }
                // Wood on a wall host keeps an empty prefix. Any other host gets "Floor", matching
                // the names GetFloorInfo builds.
                case Config.ConfigurationType.Wood:
                    {
                        if (Ft != FrameHostType.WallFrame)
                        {
                            previewNamePrefix = "Floor";
                        }
                        break;
                    }

            }
            // Every path inside returns, so the final return below is reached only when something
            // in here throws.
            try
            {
                // A null tag matches no case label and falls to the default branch.
                switch (tag)
                {
                    case "WindowFraming":
                    case "OpeningFraming":
                        {
                            // Window and generic opening tags share the window image names. A top
                            // support header maps to the same header image as a header stud.
                            switch (studType)
                            {
                                case StudType.HeaderStud:
                                    {
                                        return previewNamePrefix + "WindowFraming_Header";
                                    }
                                case StudType.KingStud:
                                    {
                                        return previewNamePrefix + "WindowFraming_King_Studs";

                                    }
                                case StudType.SillStud:
                                    {
                                        return previewNamePrefix + "WindowFraming_Sill";
                                    }
                                case StudType.TrimmerStud:
                                    {
                                        return previewNamePrefix + "WindowFraming_Trimmer_Studs";

                                    }
                                case StudType.TopTrimmerStud:
                                    {
                                        return previewNamePrefix + "WindowFraming_Top_Trimmer_Studs";
                                    }
                                case StudType.BottomCripleStud:
                                    {
                                        return previewNamePrefix + "WindowFraming_Bottom_Cripple_Studs";
                                    }
                                case StudType.TopCrippleStud:
                                    {
                                        return previewNamePrefix + "WindowFraming_Top_Cripple_Studs";
                                    }
                                case StudType.BottomTrimmerStud:
                                    {
                                        return previewNamePrefix + "WindowFraming_Bottom_Trimmer_Studs";
                                    }
                                case StudType.TopSupportHeaderStud:
                                    {
                                        return previewNamePrefix + "WindowFraming_Header";

                                    }
                                // Unlisted stud types return the WindowFraming node's stored
                                // preview name unchanged, with no prefix added, even for the
                                // "OpeningFraming" tag.
                                default:
                                    {
                                        return WindowFraming.PreviewResourceImage;
                                    }
                            }
                        }
                    case "DoorFraming":
                        {
                            switch (studType)
                            {
                                case StudType.HeaderStud:
                                    {
                                        return previewNamePrefix + "DoorFraming_Header";
                                    }
                                case StudType.KingStud:
                                    {
                                        return previewNamePrefix + "DoorFraming_King_Studs";

                                    }
                                // Sills on doors reuse the window sill image name, with the same
                                // prefix.
                                case StudType.SillStud:
                                    {
                                        return previewNamePrefix + "WindowFraming_Sill";
                                    }
                                case StudType.TrimmerStud:
                                    {
                                        return previewNamePrefix + "DoorFraming_Trimmer_Studs";

                                    }
                                case StudType.TopTrimmerStud:
                                    {
                                        return previewNamePrefix + "DoorFraming_Top_Trimmer_Studs";
                                    }
                                case StudType.TopCrippleStud:
                                    {
                                        return previewNamePrefix + "DoorFraming_Top_Cripple_Studs";
                                    }
                                case StudType.TopSupportHeaderStud:
                                    {
                                        return previewNamePrefix + "DoorFraming_Header";

                                    }
                                // Bottom trimmer and bottom cripple have no door-specific image.
                                // Like any unlisted type, they fall back to the door node's stored
                                // preview without a prefix.
                                case StudType.BottomTrimmerStud:
                                case StudType.BottomCripleStud:
                                default:
                                    {
                                        return DoorFraming.PreviewResourceImage;
                                    }
                            }
                        }
                    // Any other tag, such as wall framing, connections or nogging, is decided by
                    // stud type alone. The exceptions are bottom plates and nogging studs, where
                    // the tag becomes part of the name.
                    default:
                        {
                            switch (studType)
                            {
                                case StudType.TopStud:
                                    {
                                        return previewNamePrefix + "WallFraming_Top_Plate";
                                    }
                                // With the "Log" prefix, tag "Bottom_Plate_Cut" gives
                                // "LogWallFraming_Bottom_Plate_Cut", the same name GetLogInfo
                                // gives its door preview. Any other tag gets the plain bottom
                                // plate image.
                                case StudType.BottomStud:
                                    {
                                        switch (tag)
                                        {
                                            case "Bottom_Plate_Cut":
                                                {
                                                    return previewNamePrefix + "WallFraming_Bottom_Plate_Cut";
                                                }
                                            case "Bottom_Plate__Not_Cut":
                                                {
                                                    return previewNamePrefix + "WallFraming_Bottom_Plate__Not_Cut";
                                                }
                                            default:
                                                {
                                                    return previewNamePrefix + "WallFraming_Bottom_Plate";
                                                }
                                        }
                                    }

                                // The tag itself is the suffix. Tag "Nogging" with prefix "Batten"
                                // gives "BattenNogging", and a null tag leaves just the prefix.
                                case StudType.NoggingStud:
                                    {
                                        return previewNamePrefix + tag;
                                    }
                                case StudType.VerticalStud:
                                    {
                                        return previewNamePrefix + "WallFraming_Vertical_Stud";
                                    }
                                // Free-end wall studs and all unlisted stud types use the generic
                                // opening frame image with the prefix; for example, Ct Batting
                                // gives "BattenOpeningFrame".
                                case StudType.WallEndFEnd:
                                default:
                                    {
                                        return previewNamePrefix + "OpeningFrame";

                                    }
                            }
                        }
                }
            }
            catch
            {


            }
            // Fallback for an exception in the lookup above. This read sits outside the try block.
            return OpeningFraming.PreviewResourceImage;
        }

        /// <summary>
        /// Renames the rule parameter providers under each real tab from their stud type and group
        /// name, then appends a nogging index suffix. It repeats this one level down for providers
        /// nested in double-tab opening parameters. The name is rebuilt from GroupName each time
        /// rather than from DisplayName, so calling it again does not stack suffixes.
        /// </summary>
        public void SetTabNames(ObservableCollectionEx<NameIRuleParameterProviderExtended> treeTabs, StructuralMaterialType mt)
        {
            try
            {
                // A null collection does nothing. Null entries inside it are skipped by the
                // null-conditional check below.
                if (treeTabs != null)
                {
                    foreach (NameIRuleParameterProviderExtended n in treeTabs)
                    {
                        // Per-tab try block. A failure in one tab skips only the rest of that tab,
                        // and later tabs are still renamed.
                        try
                        {
                            // Tabs that are null or have no provider collection are skipped.
                            if (n?.RuleParamProvider != null)
                            {
                                // Tabs with these four tags keep whatever names their providers
                                // already have, nested providers included.
                                if (n.TAG != "DetailsOnHorElements" && n.TAG != "VerHoleElements" && n.TAG != "DetailsOnStud" && n.TAG != "HorAdditionalElements")
                                {
                                    foreach (IRuleParameterExtendedProvider r in n.RuleParamProvider)
                                    {

                                        // Providers tagged CustomDisplayName are left entirely
                                        // alone, including any providers nested in them.
                                        if (r.TAG != "CustomDisplayName")
                                        {
                                            // These three custom tags keep their own display
                                            // names, but the nested renaming below still runs for
                                            // them.
                                            if (r.TAG != "CustomHeaderSill" && r.TAG != "JoinedOpeningBottomTrimmer" && r.TAG != "JoinedTrimmerCustomType")
                                            {
                                                // GroupName serves as the fallback when no stud-type
                                                // name resolves, so the base text is the same on
                                                // every call.
                                                r.DisplayName = GetTabName(Ct, r.TAG, r.GroupName, r.StudsType, mt);
                                                // Appends the text returned for the provider's Index
                                                // directly, with no separator added here.
                                                if (r is NoggingInfoVM)
                                                {
                                                    r.DisplayName += (r as NoggingInfoVM).GetRomanNumberFromIndex((r as NoggingInfoVM).Index);
                                                }
                                                // This check is independent of the one above, so a
                                                // provider matching both types would get the nogging
                                                // number first and then this index text.
                                                if (r is NoggingBlockVm)
                                                {
                                                    r.DisplayName += (r as NoggingBlockVm).GetIndexString();
                                                }
                                            }
                                            // This check sits outside the three-tag filter, so
                                            // nested providers of the custom header, sill and
                                            // joined trimmer providers are still renamed.
                                            if (r is DoubleTabOpeningRuleParameterProviderBase)
                                            {
                                                // If one nested parameter throws, only this nested
                                                // loop stops, and the outer provider keeps its new
                                                // name.
                                                try
                                                {
                                                    foreach (RuleParameterExtended p in (r as DoubleTabOpeningRuleParameterProviderBase).RuleParameters)
                                                    {
                                                        // The as-cast yields null for any ValueObject that
                                                        // is not a provider collection, so ordinary
                                                        // parameter values are skipped.
                                                        ObservableCollectionEx<IRuleParameterExtendedProvider> a = p.ValueObject as ObservableCollectionEx<IRuleParameterExtendedProvider>;
                                                        if (a != null)
                                                        {
                                                            foreach (IRuleParameterExtendedProvider aa in a)
                                                            {
                                                                if (aa != null)
                                                                {
                                                                    // Only CustomHeaderSill is excluded at this level.
                                                                    // The joined-trimmer tags are renamed when they
                                                                    // appear nested.
                                                                    if (aa.TAG != "CustomHeaderSill")
                                                                    {
                                                                        // The same name rule and suffixes as the outer level
                                                                        // apply, using the nested provider's own tag, group
                                                                        // name and stud type.
                                                                        aa.DisplayName = GetTabName(Ct, aa.TAG, aa.GroupName, aa.StudsType, mt);
                                                                        if (aa is NoggingInfoVM)
                                                                        {
                                                                            aa.DisplayName += (aa as NoggingInfoVM).GetRomanNumberFromIndex((aa as NoggingInfoVM).Index);
                                                                        }
                                                                        if (aa is NoggingBlockVm)
                                                                        {
                                                                            aa.DisplayName += (aa as NoggingBlockVm).GetIndexString();
                                                                        }
                                                                    }

                                                                }
                                                            }
                                                        }
                                                    }

                                                }
                                                catch
                                                {

                                                }
                                            }
                                        }

                                    }
                                }
                            }
                        }
                        catch
                        {

                        }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Looks up a localized name from the stud type, configuration, material and tab tag, so
        /// the same stud type can read differently per tab or preset. It returns defaultValue when
        /// the stud type is INVALID, when the lookup returns null, empty or whitespace text, or
        /// when the lookup throws.
        /// </summary>
        private string GetTabName(Config.ConfigurationType ct, string tabTag, string defaultValue, StudType st, StructuralMaterialType mt)
        {
            try
            {
                // INVALID skips the lookup, so providers without a stud type always show their
                // group name.
                if (st != StudType.INVALID)
                {
                    string resName = StudTypeUtilities.GetEnumName(st, ct, mt, tabTag);
                    // A blank result counts as no name, so the group name is used rather than an
                    // empty caption.
                    if (!string.IsNullOrWhiteSpace(resName))
                        return resName;
                }
            }
            catch
            {

            }
            // Reached on every failure path, and whenever the lookup gives no usable text.
            return defaultValue;
        }
    }
}
