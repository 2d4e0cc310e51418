/*
 * Keeps framing mark definitions for one ConfigurationType: a list pairing each StudType with a
 * name, description, member type and short mark. GetConfig reads the list from a per-type file in
 * the user Mark Configurations folder, lines it up with the types the code defines, then stamps
 * every entry with configuration, layer and framing values. When reading fails, GetConfig builds a
 * default through Init, which prefers the shipped Metric file and otherwise uses a fixed list.
 * Persist writes the list back under the same per-type file name that GetConfig reads, so both
 * depend on GetFileName agreeing.
 */
using System.IO;
using System.Collections.Generic;
using System.Linq;
using MideLia.CompoundStructureExtensions.Classes;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using MideLia.ElementUtils;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Frame.FramingTool;
using MideLia.Revit.FramingExtensions4D.Frame.Layers;
using MideLia.Utilities.AppDomainUtils;
using AppDomainUtils = MideLia.Utilities.AppDomainUtils;
using Ac.Gui.Forms;


namespace MideLia.Revit.FramingExtensions4D.Classes.Mark
{
    public class MarkConfig
    {
        /// <summary>
        /// Set by GetConfig after loading or building a config. Refresh copies it onto every entry,
        /// and Persist uses it to pick the file name and to decide whether to validate.
        /// </summary>
        private ConfigurationType _frameConfigurationType;

        /// <summary>
        /// Leaves the list null. XML deserialization creates instances through this constructor and
        /// fills the list, while GetConfig and RecheckVersions call Init on the instances they
        /// create.
        /// </summary>
        public MarkConfig()
        {
        }


        /// <summary>
        /// Base file name. GetFileName adds a prefix to it for some configuration types, and every
        /// other type uses it as is.
        /// </summary>
        private static string _configXmlFileName = "MarkDefinitions.xml";

        private List<StudMarkParameters> _studsMarkParameters;
        /// <summary>
        /// The property below is marked XmlIgnore, so this value is never saved. Refresh fills it
        /// from the host and layer and applies it to every entry's FrameHostLinkFramingType.
        /// </summary>
        private FrameLayerType _frameLinkInfoLayerType;

        /// <summary>
        /// Fills the list from the shipped file or from the fixed defaults below. With empty set to
        /// true the file is skipped and the result is always the fixed list, which RecheckVersions
        /// relies on as the set of types the code expects.
        /// </summary>
        public void Init(ConfigurationType ct, bool empty = false)
        {
            _studsMarkParameters = new List<StudMarkParameters>();
            MarkConfig configMnfDefault = null;

            try
            {
                if (!empty)
                {
                    // The shipped path is the component library folder, then Metric, then the
                    // per-type name, e.g. for Steel it ends in Metric\MetalMarkDefinitions.xml.
                    // Any exception here, from the path lookup or from parsing, is swallowed and
                    // falls through to the defaults.
                    string xmlFi1eNameWithPath = AppDomainUtils.ConfigAppDomain.GetComponentLibaryPath();
                    xmlFi1eNameWithPath = Path.Combine(xmlFi1eNameWithPath, "Metric");
                    xmlFi1eNameWithPath = Path.Combine(xmlFi1eNameWithPath, GetFileName(ct));

                        
                    configMnfDefault = AppDomainUtils.ApplicationData.DeserializeXmlFromPath(typeof(MarkConfig), xmlFi1eNameWithPath, false) as MarkConfig;
                }
            }
            catch
            {
                //ignore
            }
            if (configMnfDefault != null)
            {
                // The shipped list is taken as loaded, without the reconciliation GetConfig
                // applies to user files, and the fixed defaults are skipped.
                _studsMarkParameters = configMnfDefault.StudsMarkParameters;
                return;
            }

            // Fixed defaults. Their order matters: GetMarkParameters returns the first entry for a
            // type, so for a type added more than once only the earliest entry is found.
            _studsMarkParameters.Add(new StudMarkParameters(StudType.BottomStud,
                 new MarkParameters("Bottom Plate", "Bottom Plate", "Plate", "BP")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.TopStud,
                 new MarkParameters("Top Plate", "Top Plate", "Plate", "TP")));

            _studsMarkParameters.Add(new StudMarkParameters(StudType.BottomPad,
                 new MarkParameters("Bottom Plate", "Bottom Plate", "Plate", "BP")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.TopCover,
                 new MarkParameters("Top Plate", "Top Plate", "Plate", "TP")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.BottomStud,
                 new MarkParameters("Bottom Plate", "Bottom Plate", "Plate", "BP")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.TopStud,
                 new MarkParameters("Top Plate", "Top Plate", "Plate", "TP")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.WallEndLEnd,
                 new MarkParameters("Vertical Stud", "Vertical Stud", "Stud", "VS")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.WallEndFEnd,
                                             new MarkParameters("Vertical Stud", "Vertical Stud", "Stud", "VS")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.VerticalStud,
                 new MarkParameters("Vertical Stud", "Vertical Stud", "Stud", "VS")));

            _studsMarkParameters.Add(new StudMarkParameters(StudType.KingStud, new MarkParameters("King Stud", "King Stud", "Stud", "KS")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.TrimmerStud,
                 new MarkParameters("Trimmer", "Trimmer", "Stud", "TS")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.TopTrimmerStud,
                new MarkParameters("Top Trimmer", "Top Trimmer", "Stud", "TT")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.BottomTrimmerStud,
                 new MarkParameters("Bottom Trimmer", "Bottom Trimmer", "Stud", "BT")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.TopCrippleStud,
                 new MarkParameters("Top Cripple", "Top Cripple", "Stud", "TC")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.BottomCripleStud,
                 new MarkParameters("Bottom Cripple", "Bottom Cripple", "Stud", "BC")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.SillStud,
                 new MarkParameters("Sill Plate", "Sill Plate", "Plate", "SP")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.HeaderStud,
                 new MarkParameters("Lintel", "Lintel Beam", "Beam", "LB")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.TopSupportHeaderStud,
                 new MarkParameters("Top Header", "Top Header", "Plate", "THP")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.TJoinStud,
                 new MarkParameters("Vertical Stud", "Vertical Stud", "Stud", "VS")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.RidgeStud,
                 new MarkParameters("Ridge Stud", "Ridge Stud", "Stud", "RS")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.NoggingStud,
                 new MarkParameters("Nogging", "Beam", "Beam", "NB")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.VerticalNoggingStud,
                          new MarkParameters("Secondary Bridging/Nogging/Blocking", "Beam", "Beam", "NB")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.VerticalFreeNoggingStud,
                          new MarkParameters("Secondary Bridging/Nogging/Blocking", "Beam", "Beam", "NB")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.BracingStud,
                 new MarkParameters("Brace", "Brace", "Brace", "BB")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.BracingGroupStud,
                 new MarkParameters("Brace Group", "Brace Group", "Brace Group", "BG")));

            _studsMarkParameters.Add(new StudMarkParameters(StudType.SheetingWallOrPart,
                 new MarkParameters("Sheeting", "Sheeting", "Sheeting", "SH")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.Assembly,
                 new MarkParameters("Assembly", "Assembly", "Assembly", "AS")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.VJoinStud,
                 new MarkParameters("Vertical Stud", "Vertical Stud", "Stud", "VS")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.BlockStud,
                 new MarkParameters("Block Stud", "Block Stud", "Stud", "BS")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.CutOpeningStud,
                 new MarkParameters("Cut Openings", "Beam", "Beam", "CO")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.HorAdditionalElementStud,
                 new MarkParameters("Support", "Support", "Support", "SP")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.VerAdditionalElementStud,
                 new MarkParameters("SupportV", "SupportV", "SupportV", "SPV")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.VerHoleElement,
                 new MarkParameters("Hole", "Hole", "Hole", "HO")));

            _studsMarkParameters.Add(new StudMarkParameters(StudType.DetailsOnHorizontal,
                 new MarkParameters("Connection", "Connection", "Connection", "C")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.DetailsOnVerticalFace,
                 new MarkParameters("Connection", "Connection", "Connection", "C")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.DetailsOnStud,
                 new MarkParameters("Connection", "Connection", "Connection", "C")));

            

            // Sheeting2 copies the four mark values of the SheetingWallOrPart entry added above.
            // It must stay after that entry, because Find returns null for a type not yet in the
            // list.
            var smpOriginalSheeting = _studsMarkParameters.Find(x => x.StudsType == StudType.SheetingWallOrPart);
            _studsMarkParameters.Add(new StudMarkParameters(StudType.Sheeting2,
                new MarkParameters(smpOriginalSheeting.FramingMember, smpOriginalSheeting.FramingMemberDescription, smpOriginalSheeting.FramingMemberType, smpOriginalSheeting.FramingMemberMark)));
        
            _studsMarkParameters.Add(new StudMarkParameters(StudType.MainFramePart,
                 new MarkParameters("Insulation", "Insulation", "Insulation", "IN")));

            _studsMarkParameters.Add(new StudMarkParameters(StudType.PreassembledOpening,
                 new MarkParameters("Module", "Module", "Module", "MD")));
        }

        /// <summary>
        /// Returns the first entry whose StudsType matches. First throws when nothing matches or
        /// the list is null; both cases are caught and return null, so callers must handle a null
        /// result.
        /// </summary>
        public StudMarkParameters GetMarkParameters(StudType studType)
        {
            try
            {
                return StudsMarkParameters.First(x => x.StudsType == studType);
            }
            catch
            {
                //ignore
            }
            return null;
        }

        /// <summary>
        /// Writes the current GLOBAL_STATE.GetToolFrameHostString() value into Framing on every
        /// entry. Refresh and Persist both call it, so loaded and saved lists carry that value.
        /// </summary>
        private void SetFraming()
        {
            StudsMarkParameters.ForEach(x => x.Framing = GLOBAL_STATE.GetToolFrameHostString());
        }

        /// <summary>
        /// Saves to the user mark folder, not the shipped Metric folder. Any error, including one
        /// raised by validation, is passed on to the caller.
        /// </summary>
        public void Persist()
        {
            // Stamped before validation and serialization so both see the current framing string.
            SetFraming();

            // Floor validation only runs for wood framing.
            if (FrameConfigurationType == ConfigurationType.Wood)
            {
                FloorMarkConfigValidator.Validate(this);
            }

            // The path is the user folder plus the per-type name. GetConfig reads the same path,
            // so a saved Steel config comes back from MetalMarkDefinitions.xml.
            AppDomainUtils.ApplicationData.SerializeXmlWithPath(this, Path.Combine(GetMarkPath(), GetFileName(FrameConfigurationType)));
        }

        /// <summary>
        /// Loads the user's per-type file, or builds a default when that fails. frameHost and layer
        /// are optional and are used only as a pair, for the layer type lookup in Refresh.
        /// </summary>
        public static MarkConfig GetConfig(ConfigurationType ct, FramingHost frameHost = null, CompoundStructureLayerInfo layer = null)
        {
            // This local hides the static base name and holds the per-type name instead.
            string _configXmlFileName = GetFileName(ct);
            try
            {
                // A missing or unreadable file either throws or yields null, and both cases end in
                // the default branch below.
                MarkConfig fromXml = AppDomainUtils.ApplicationData.DeserializeXmlFromPath(typeof(MarkConfig), Path.Combine(GetMarkPath(), _configXmlFileName), false) as MarkConfig;

                if (fromXml != null)
                {
                    // The type read from the file is replaced with ct. It is set before Refresh
                    // because Refresh copies it onto every entry.
                    fromXml.FrameConfigurationType = ct;
                    // Reconciled before Refresh so that entries added here get stamped as well.
                    RecheckVersions(fromXml, ct);
                    Refresh(fromXml, frameHost, layer);
                    return fromXml;
                }
            }
            catch
            {
                //ignore
            }
            // Default branch: Init tries the shipped Metric file, then the fixed list. The result
            // is not written to disk until Persist is called.
            MarkConfig defaultConfig = new MarkConfig();
            defaultConfig.Init(ct);
            defaultConfig.FrameConfigurationType = ct;
            Refresh(defaultConfig, frameHost, layer);
            return defaultConfig;
        }

        /// <summary>
        /// Returns the Mark Configurations folder under the common tool folder and creates it when
        /// missing.
        /// </summary>
        private static string GetMarkPath()
        {
            string path = Path.Combine(ConfigurationRepositoryPathUtils.GetPathToCommonToolFolder(),"Mark Configurations");
            try
            {
                // Failures to create the folder are ignored and the path is still returned. The
                // failure then shows at the later read or write: GetConfig falls back to defaults,
                // and Persist fails at serialization.
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);
            }
            catch
            {
                //ignore
            }
            
            return path;
        }

        /// <summary>
        /// Stamps derived values onto every entry. The whole body shares one catch, so an exception
        /// in any step silently skips every step after it.
        /// </summary>
        private static void Refresh(MarkConfig fromXml, FramingHost frameHost=null, CompoundStructureLayerInfo layer = null)
        {
            try
            {
                if (fromXml != null)
                {
                    fromXml.StudsMarkParameters.ForEach(x => x.ConfigurationType = fromXml.FrameConfigurationType);

                    // FramingLayer receives the GetDescription text of the configuration type, not
                    // of the layer type.
                    fromXml.StudsMarkParameters.ForEach(x => x.FramingLayer = fromXml.FrameConfigurationType.GetDescription());
                    // The layer type is looked up only when both host and layer are given.
                    // Otherwise FrameLinkInfoLayerType keeps whatever value it already had.
                    if (frameHost != null && layer != null)
                    {
                        HostObjectAttrbutesAndLayerInfo hog = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(frameHost.ParentHost.GetHostObjectType());
                        if (hog != null)
                            fromXml.FrameLinkInfoLayerType = hog.FindInConfig(frameHost.Document, layer).FramingLayerType;
                    }
                    // An INVALID (unset) layer type leaves FrameHostLinkFramingType on each entry
                    // untouched.
                    if (fromXml.FrameLinkInfoLayerType != FrameLayerType.INVALID)
                    {
                        fromXml.StudsMarkParameters.ForEach(x => x.FrameHostLinkFramingType = (fromXml.FrameLinkInfoLayerType).GetDescription());
                    }
                        
                    // This is the last step, so it is skipped if any earlier step threw.
                    fromXml.SetFraming();
                }
            }
            catch
            {
                //ignore
            }
        }

        /// <summary>
        /// Plain setter. Unlike FrameLinkInfoLayerType, this property is written to the XML file,
        /// but GetConfig overwrites the loaded value.
        /// </summary>
        public ConfigurationType FrameConfigurationType { get => _frameConfigurationType; set
            {
               
                _frameConfigurationType = value;
                
            }
        }

        /// <summary>
        /// Maps a configuration type to its file name, e.g. Batting gives
        /// BattenMarkDefinitions.xml. Wood and any other type not in the switch get the bare
        /// MarkDefinitions.xml.
        /// </summary>
        private static string GetFileName(ConfigurationType ct)
        {
            try
            {
                switch (ct)
                {
                    case ConfigurationType.VerticalSiding:
                        return "VerticalSiding" + _configXmlFileName;
                    case ConfigurationType.Siding:
                        return "Siding" + _configXmlFileName;
                    case ConfigurationType.Batting:
                        return "Batten" + _configXmlFileName;
                    case ConfigurationType.WoodLog:
                        return "Log" + _configXmlFileName;
                    case ConfigurationType.WoodNailer:
                        return "Nailer" + _configXmlFileName;
                    case ConfigurationType.SecondaryFrame:
                        return "SecondaryFrame" + _configXmlFileName;
                    case ConfigurationType.Steel:
                        return "Metal" + _configXmlFileName;
                }
            }
            catch
            {
                //ignore
            }
            return _configXmlFileName;
        }

        /// <summary>
        /// Brings a loaded list in line with the fixed defaults, matching by StudsType only. Types
        /// the code defines but the file lacks are added with default values. Types the file has
        /// but the code does not define are removed. Entries present in both keep their loaded
        /// values, so user edits survive.
        /// </summary>
        private static void RecheckVersions(MarkConfig fromXml, ConfigurationType ct)
        { 
            try
            {
                if (fromXml != null)
                {
                    MarkConfig defaultConfig = new MarkConfig();
                    // Passing true for empty skips the shipped file, so the comparison is against
                    // the fixed list alone.
                    defaultConfig.Init(ct, true);
                    List<StudMarkParameters> neededButNotExisting = defaultConfig.StudsMarkParameters.FindAll(x => !fromXml.StudsMarkParameters.Any(y => y.StudsType == x.StudsType)).ToList();
                    List<StudMarkParameters> existingButNotNeeded = fromXml.StudsMarkParameters.FindAll(x => !defaultConfig.StudsMarkParameters.Any(y => y.StudsType == x.StudsType)).ToList();
                    if (neededButNotExisting.Count > 0)
                    {
                        // Runs before AddRange. Pad and cover entries placed here are removed from
                        // neededButNotExisting so they are not added twice.
                        CopyTopBottomPadCoverDataFromPlates(neededButNotExisting, fromXml.StudsMarkParameters);
                        fromXml.StudsMarkParameters.AddRange(neededButNotExisting);
                    }

                    if (existingButNotNeeded.Count > 0)
                    {
                        // Removal is by type, so every loaded entry of a removed type goes,
                        // including repeated ones.
                        fromXml.StudsMarkParameters.RemoveAll(x => existingButNotNeeded.Any(y => y.StudsType == x.StudsType));
                    }
                }
            }
            catch
            {
                //ignore
            }
        }

        /// <summary>
        /// When a loaded list lacks BottomPad or TopCover, seeds the new entry from the matching
        /// plate (BottomStud or TopStud) through CopyValuesTo. It then inserts the entry just
        /// before the first such plate. If the plate is absent, the entry stays in
        /// neededButNotExisting and AddRange appends it with its fixed defaults.
        /// </summary>
        private static void CopyTopBottomPadCoverDataFromPlates(List<StudMarkParameters> neededButNotExisting, List<StudMarkParameters> fromXmlStudsMarkParameters)
        {
            try
            {
                var padToRmp = neededButNotExisting.Find(x => x.StudsType == StudType.BottomPad);
                if (padToRmp != null)
                {
                    var plateRmp = fromXmlStudsMarkParameters.Find(x => x.StudsType == StudType.BottomStud);
                    if (plateRmp != null)
                    {
                        plateRmp.CopyValuesTo(padToRmp);
                        fromXmlStudsMarkParameters.Insert(fromXmlStudsMarkParameters.FindIndex(x => x.StudsType == StudType.BottomStud), padToRmp);
                        neededButNotExisting.Remove(padToRmp);
                    }
                }
            }
            catch
            {
                //ignore
            }
            // A separate try, so a failure on the bottom pad does not stop the top cover.
            try
            {
                var padToRmp = neededButNotExisting.Find(x => x.StudsType == StudType.TopCover);
                if (padToRmp != null)
                {
                    var plateRmp = fromXmlStudsMarkParameters.Find(x => x.StudsType == StudType.TopStud);
                    if (plateRmp != null)
                    {
                        plateRmp.CopyValuesTo(padToRmp);
                        fromXmlStudsMarkParameters.Insert(fromXmlStudsMarkParameters.FindIndex(x => x.StudsType == StudType.TopStud), padToRmp);
                        neededButNotExisting.Remove(padToRmp);
                    }
                }
            }
            catch
            {
                //ignore
            }
        }

        /// <summary>
        /// The list read from and written to XML; it stays null until Init runs or a file is
        /// loaded.
        /// </summary>
        public List<StudMarkParameters> StudsMarkParameters { get => _studsMarkParameters; set => _studsMarkParameters = value; }

        /// <summary>
        /// Excluded from XML, so its value comes only from Refresh.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public FrameLayerType FrameLinkInfoLayerType { get => _frameLinkInfoLayerType; set => _frameLinkInfoLayerType = value; }
    }
}
