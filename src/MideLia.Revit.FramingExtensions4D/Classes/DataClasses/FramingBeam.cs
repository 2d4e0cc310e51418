/*
 * Tracks a Revit beam by its UniqueId and its type's UniqueId, together with a tree of FramingBeam
 * pieces it was split into and a string-keyed Settings dictionary. Element lookups resolve the
 * UIDs against a Document on every call, and removal walks the same tree. Settings holds plain
 * values such as bools and doubles next to XML strings of serialized objects, for example the
 * brace group and split info, under keys from SettingsConstants. Getters deserialize these strings
 * on demand and fall back to null or a default when a key is missing or an error occurs, since
 * almost every method swallows exceptions. Most accessors create an empty Settings when it is
 * null, and HasSetting does this as a side effect.
 */
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using MideLia.Revit.FramingExtensions4D.Classes.Split;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.Extentions.Elements.ElementExtentions;
using MideLia.Utilities.SerializationUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using MideLia.ElementUtils;
using MideLia.ElementExtentions;

using MideLia.ElementUtils.StorageClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Services;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class FramingBeam : BHElement, IBeamProvider<FamilyInstance>
    {
        private string _UID;
        private string _symbolUID;
        private SerializableCurve _locationCurve;

        /// <summary>
        /// Marked XmlIgnore, so the join points are lost when the beam is round-tripped through
        /// XML. Only the copying constructor carries them over from another instance.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public PointAndElement JoinstoOnStart;

        [System.Xml.Serialization.XmlIgnore]
        public PointAndElement JoinstoOnEnd;

        /// <summary>
        /// A recursive structure: each piece can hold its own SplittedBeams, and every walk over
        /// the tree (get, remove, search) recurses through them.
        /// </summary>
        private List<FramingBeam> _splittedBeams;
        private SerializableDictionary<string, object> _settings;
        /// <summary>
        /// Starts empty rather than null, so IsRowBeam returns false until a tag is given.
        /// </summary>
        private string _tag = "";

        public FramingBeam()
        {
        }

        public FramingBeam(Element beam, string tag = "")
        {
            Initalize(beam, tag);
        }
        /// <summary>
        /// When fbFrom is given, this copies its join points and its Settings object onto the new
        /// beam. With a null fbFrom the result matches the two-argument constructor.
        /// </summary>
        public FramingBeam(Element beam, FramingBeam fbFrom, string tag = "")
        {
            Initalize(beam, tag);
            if (fbFrom != null)
            {
                JoinstoOnEnd = fbFrom.JoinstoOnEnd;
                JoinstoOnStart = fbFrom.JoinstoOnStart;
                Settings = fbFrom.Settings;
            }
        }
        /// <summary>
        /// Calls Initalize from both constructors. _symbolUID is set only when the element is a
        /// FamilyInstance; for any other element it keeps its previous value.
        /// </summary>
        public void Initalize(Element beam, string tag = "")
        {
            _tag = tag;
            _UID = beam.UniqueId;
            SetBHFromElement(beam);
            if(beam is FamilyInstance e)
            {
                _symbolUID = e.Symbol.UniqueId;
            }
           
        }
        /// <summary>
        /// A null symbol is ignored. Otherwise the type UID is replaced and the base data is
        /// refreshed from the symbol rather than from the instance.
        /// </summary>
        public void SetSymbol(FamilySymbol fs)
        {
            if (fs != null)
            {
                _symbolUID = fs.UniqueId;
                SetBHFromElement(fs);
            }
        }

        /// <summary>
        /// Read by IsRowBeam, whose "Row" prefix test depends on this value.
        /// </summary>
        public string Tag { get => _tag; set => _tag = value; }

        public string UID { get => _UID; set => _UID = value; }
        public SerializableCurve LocationCurve { get => _locationCurve; set => _locationCurve = value; }

        public string SymbolUID { get => _symbolUID; set => _symbolUID = value; }

        /// <summary>
        /// Gets or sets the splitted beams.
        /// </summary>
        /// <value>The splitted beams.</value>
        /// <remarks>If the framing beam has been spilt due to a cut to faceing then this contains the 
        /// framing beams that it has been spilt into. <br/>
        /// When a framing beam is spilt then its current framing beam is deleted in favour of the new splitted
        /// framing beams. If you need to access the unspilit framing beam you need to use its properties cached
        /// in this class.</remarks>
        public List<FramingBeam> SplittedBeams { get => _splittedBeams; set => _splittedBeams = value; }
        /// <summary>
        /// Null until the first accessor that creates it: HasSetting, GetSetting, SetSetting or any
        /// Set…Info method.
        /// </summary>
        public SerializableDictionary<string, object> Settings { get => _settings; set => _settings = value; }

        #region IBeamProvider<Element>
        /// <summary>
        /// Returns null when the UID is blank, when no element is found, or when the lookup throws.
        /// </summary>
        public Element GetBeam(Document doc)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(_UID))
                {
                    return CollectorUtils.GetElement(doc, _UID);
                }
            }
            catch
            {
            }
            return null;
        }

        public List<FamilyInstance> GetAllBeams(Document doc)
        {
           // Always includes brace header beams, at this level and at every nested piece.
           return GetBeamAndSplittedBeams(doc, true);
        }
        /// <summary>
        /// Collects elements in depth-first pre-order: this beam's element, then each piece's full
        /// result, then this beam's brace header beams. For example, if A was split into B and C
        /// and A's element has been deleted, the result is B, C and then A's brace beams. A missing
        /// element is simply skipped. The recursive call uses the default, so nested pieces add
        /// their brace beams even when getHeaderBraceBeams is false. Any exception ends collection
        /// and returns what was gathered so far.
        /// </summary>
        public List<FamilyInstance> GetBeamAndSplittedBeams(Document doc, bool getHeaderBraceBeams = true)
        {
            List<FamilyInstance> beams = new List<FamilyInstance>();
            try
            {
                var b = GetBeam(doc) as FamilyInstance;
                if (b != null)
                {
                    beams.Add(b);
                }

                if (SplittedBeams != null)
                {
                    SplittedBeams.ForEach(x =>
                    {
                        beams.AddRange(x.GetBeamAndSplittedBeams(doc));
                    });
                }

                if (getHeaderBraceBeams)
                {
                    beams.AddRange(GetBraceHeaderBeams(doc));
                }
            }
            catch
            { }
            return beams;
        }

        /// <summary>
        /// Reads the BraceGroup stored in Settings and asks it for its elements. Returns an empty
        /// list when no group is stored or it cannot be deserialized.
        /// </summary>
        private List<FamilyInstance> GetBraceHeaderBeams(Document doc)
        {
            var g = GetBraceGroup();
            if (g != null)
            {
                return g.GetAllBeams(doc);
            }

            return new List<FamilyInstance>();
        }

        /// <summary>
        /// Needs no Document. The list always starts with this instance and then adds every piece
        /// in pre-order, whether or not their elements still exist.
        /// </summary>
        public List<FramingBeam> GetFramingBeamAndSplittedFramingBeams( )
        {
            List<FramingBeam> beams = new List<FramingBeam>();
            try
            {
                beams.Add(this);

                if (SplittedBeams != null)
                {
                    SplittedBeams.ForEach(x =>
                    {
                        beams.AddRange(x.GetFramingBeamAndSplittedFramingBeams());
                    });
                }
            }
            catch
            { }
            return beams;
        }
        #endregion

        /// <summary>
        /// Order: own element, then each piece through its own RemoveAll, then the brace header
        /// beams. The brace beams are still found after the beam is deleted, because the group is
        /// read from the in-memory Settings. Returns true whatever the individual steps report.
        /// </summary>
        public bool RemoveAll(Document doc)
        {
            RemoveBeam(doc);
            RemoveSplittedBeams(doc);
            RemoveBraceHeaderBeams(doc);
            return true;
        }

        /// <summary>
        /// Hosted elements are deleted before their host. Returns true only when the delete call
        /// reports a non-null result, and false when the element is missing or anything throws.
        /// </summary>
        public bool RemoveBeam(Document doc)
        {
            try
            {
                var b = GetBeam(doc);
                if (b != null)
                {
                    // Deletes hosted elements first, so they are handled explicitly instead of
                    // being left to whatever deleting the host does to them.
                    DocumentUtils.DeleteElements(HostUtils.GetHostedElements(b, e => e.GetHostElement(), false),doc);
                    var ids = DocumentUtils.DeleteElement(b);

                    if (ids != null)
                    {
                        return true;
                    }
                }
            }
            catch
            { }
            return false;
        }

        /// <summary>
        /// For each brace header beam, deletes its hosted elements and then the beam. An exception
        /// stops the remaining deletions without reporting which ones ran.
        /// </summary>
        public bool RemoveBraceHeaderBeams(Document doc)
        {
            try
            {
                foreach (var item in GetBraceHeaderBeams(doc))
                {
                    DocumentUtils.DeleteElements(HostUtils.GetHostedElements(item, e => e.GetHostElement(), false),doc);
                    var ids = DocumentUtils.DeleteElement(item);
                }
               
            }
            catch
            { }
            return false;
        }

        /// <summary>
        /// Copies only the location curve and the Settings object. UID, symbol, tag, join points
        /// and splits stay as they are.
        /// </summary>
        internal void UpdateFrom(FramingBeam framingBeam)
        {
            try
            {
                _locationCurve = framingBeam.LocationCurve;
                Settings = framingBeam.Settings;
            }
            catch
            { }
        }



        /// <summary>
        /// Removes each piece with its own nested pieces and brace header beams.
        /// </summary>
        internal object RemoveSplittedBeams(Document doc)
        {
            // Returns true whenever the list exists, even if it is empty or some removals failed.
            // Returns false only when there are no pieces or iteration throws.
            try
            {
                if (SplittedBeams != null)
                {
                    foreach (var sb in SplittedBeams)
                    {
                        if (sb != null)
                        {
                            sb.RemoveAll(doc);
                        }
                    }
                    return true;
                }
            }
            catch
            { }
            return false;
        }

        internal bool HasSplits()
        {
            // A non-null but empty list counts as no splits.
            if (SplittedBeams != null && SplittedBeams.Count > 0)
            {
                return true;
            }

            return false;
        }

        public bool IsRowBeam()
        {
            // A case-sensitive prefix test: "Row2" matches, but "row2" and " Row" do not.
            return !String.IsNullOrWhiteSpace(Tag) && (Tag.StartsWith("Row"));
        }




        /// <summary>
        /// Uses a plain cast, so the stored runtime type must match T. For example, an int 3 read
        /// as GetSetting&lt;double&gt; throws, the exception is caught, and the result is 0. A
        /// missing key also gives default(T), so a stored default cannot be told apart from an
        /// absent key.
        /// </summary>
        public T GetSetting<T>(string key)
        {
            T rValue = default(T);
            if (HasSetting(key))
            {
                try
                {
                    rValue = (T)Settings[key];
                }
                catch
                { }
            }
            return rValue;
        }

        /// <summary>
        /// Returns true only when the key exists and the cast succeeds. This separates a stored
        /// false or 0 from a missing or mismatched value.
        /// </summary>
        public bool GetSetting<T>(string key, out T value)
        {
            value = default(T);
            if (HasSetting(key))
            {
                try
                {
                    value = (T)Settings[key];
                    return true;
                }
                catch
                { }
            }
            return false;
        }
        /// <summary>
        /// Missing keys and non-bool values both read as false.
        /// </summary>
        public bool GetBoolSetting(string key)
        {
            if (GetSetting<bool>(key, out var b))
            {
                return b;
            }
            return false;
        }
        /// <summary>
        /// Parses the value's text instead of casting, so a stored int 3, double 2.5 or string
        /// "2.5" all work. Parsing follows the current culture, and unparseable text gives 0. A
        /// null value makes ToString throw; that exception is caught and the result is 0.
        /// </summary>
        public double GetDoubleSetting(string key)
        {
            double d = 0;
            if (HasSetting(key))
            {
                try
                {
                    double.TryParse(Settings[key].ToString(), out d);
                }
                catch
                { }
            }
            return d;
        }
        /// <summary>
        /// HasSetting is called first and creates Settings when it is null, which is why the Add in
        /// the else branch does not hit a null dictionary.
        /// </summary>
        public void SetSetting<T>(string key, T value)
        {
            if (HasSetting(key))
            {
                Settings[key] = (object)value;
            }
            else
            {
                Settings.Add(key, value);
            }
        }
        public void RemoveSetting(string key)
        {
            if (HasSetting(key))
            {
                Settings.Remove(key);
            }
        }
        /// <summary>
        /// Has a side effect: when Settings is null it creates an empty dictionary and returns
        /// false, so later writers can add to it directly.
        /// </summary>
        public bool HasSetting(string key)
        {
            if (Settings != null)
            {
                if (Settings.ContainsKey(key))
                {
                    return true;
                }
            }
            else
            {
                Settings = new SerializableDictionary<string, object>();
            }
            return false;

        }

        /// <summary>
        /// Stores the group as an XML string under HeaderBracesInfo, replacing any earlier value.
        /// If serialization throws, the previous value stays in place.
        /// </summary>
        public void SetBraceGroup(BraceGroup braceGroup)
        {
            try
            {

                if (Settings == null)
                {
                    Settings = new SerializableDictionary<string, object>();
                }
                if (Settings.ContainsKey(SettingsConstants.HeaderBracesInfo))
                {
                    Settings[SettingsConstants.HeaderBracesInfo] = (object)Serializer.SerializeXml(braceGroup);
                }
                else
                {
                    Settings.Add(SettingsConstants.HeaderBracesInfo, Serializer.SerializeXml(braceGroup));
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Deserializes a new object on every call, so changes made to the returned group are kept
        /// only after passing it back through SetBraceGroup. Returns null when no group is stored
        /// or deserialization fails.
        /// </summary>
        public BraceGroup GetBraceGroup()
        {
            BraceGroup bg = null;
            try
            {
                if (Settings != null)
                {
                    if (Settings.ContainsKey(SettingsConstants.HeaderBracesInfo))
                    {
                        return Serializer.DeserializeXml(Settings[SettingsConstants.HeaderBracesInfo].ToString(), typeof(BraceGroup), true) as BraceGroup;

                    }

                }
            }
            catch
            {
            }
            return bg;
        }



        /// <summary>
        /// Searches this beam and then every nested piece for an exact UID match.
        /// </summary>
        public bool IsBeamPresent(string uid)
        {
            try
            {
                if (this.UID == uid)
                {
                    return true;
                }
                else if (SplittedBeams != null)
                {
                    if (SplittedBeams.Any(y => y.IsBeamPresent(uid)))
                    {
                        return true;
                    }
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Only the presence of the key is checked, not its stored value.
        /// </summary>
        public bool HasTJoinSimpleStartSplitInfo()
        {
            return Settings != null && Settings.ContainsKey(SettingsConstants.SimpleTSplitStartInfo);
        }
        public bool HasTJoinSimpleEndSplitInfo()
        {
            return Settings != null && Settings.ContainsKey(SettingsConstants.SimpleTSplitEndInfo);
        }


        /// <summary>
        /// Sets the simple T-split flag for the start and removes any StartSplitInfo.
        /// SetStartSplitInfo does not clear this flag in turn.
        /// </summary>
        public void SetTJoinSimpleStartSplitInfo()
        {
            try
            {
                if (Settings == null)
                {
                    Settings = new SerializableDictionary<string, object>();
                }

                if (Settings.ContainsKey(SettingsConstants.SimpleTSplitStartInfo))
                {
                    Settings[SettingsConstants.SimpleTSplitStartInfo] = (object)true;
                }
                else
                {
                    Settings.Add(SettingsConstants.SimpleTSplitStartInfo, true);
                }
                Settings.Remove(SettingsConstants.StartSplitInfo);
            }
            catch
            { }
        }
        /// <summary>
        /// Mirrors the start variant for the end: sets the flag and removes EndSplitInfo.
        /// </summary>
        public void SetTJoinSimpleEndSplitInfo()
        {
            try
            {
                if (Settings == null)
                {
                    Settings = new SerializableDictionary<string, object>();
                }

                if (Settings.ContainsKey(SettingsConstants.SimpleTSplitEndInfo))
                {
                    Settings[SettingsConstants.SimpleTSplitEndInfo] = (object)true;
                }
                else
                {
                    Settings.Add(SettingsConstants.SimpleTSplitEndInfo, true);
                }
                Settings.Remove(SettingsConstants.EndSplitInfo);
            }
            catch
            { }
        }


        /// <summary>
        /// True when the key exists, even if its XML would not deserialize.
        /// </summary>
        public bool HasStartSplitInfo()
        {
            return Settings != null && Settings.ContainsKey(SettingsConstants.StartSplitInfo);
        }
        public bool HasEndSplitInfo()
        {
            return Settings != null && Settings.ContainsKey(SettingsConstants.EndSplitInfo);
        }

        /// <summary>
        /// Returns null when no end split info is stored or its XML cannot be deserialized.
        /// </summary>
        public StudsSplitsPlateInfo GetEndSplitInfo()
        {
            StudsSplitsPlateInfo rs = null;
            try
            {
                if (Settings != null && Settings.ContainsKey(SettingsConstants.EndSplitInfo))
                {
                    return Serializer.DeserializeXml(Settings[SettingsConstants.EndSplitInfo].ToString(), typeof(StudsSplitsPlateInfo), true) as StudsSplitsPlateInfo;
                }
            }
            catch
            {
            }
            return rs;
        }

        /// <summary>
        /// Serializes the split info to XML under EndSplitInfo, replacing any earlier value. The
        /// simple T-split end flag is left as it is.
        /// </summary>
        public void SetEndSplitInfo(StudsSplitsPlateInfo splitInfo)
        {
            try
            {
                if (Settings == null)
                {
                    Settings = new SerializableDictionary<string, object>();
                }
                if (Settings.ContainsKey(SettingsConstants.EndSplitInfo))
                {
                    Settings[SettingsConstants.EndSplitInfo] = (object)Serializer.SerializeXml(splitInfo);
                }
                else
                {
                    Settings.Add(SettingsConstants.EndSplitInfo, Serializer.SerializeXml(splitInfo));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Serializes the split info to XML under StartSplitInfo, replacing any earlier value. The
        /// simple T-split start flag is left as it is.
        /// </summary>
        public void SetStartSplitInfo(StudsSplitsPlateInfo splitInfo)
        {
            try
            {
                if (Settings == null)
                {
                    Settings = new SerializableDictionary<string, object>();
                }
                if (Settings.ContainsKey(SettingsConstants.StartSplitInfo))
                {
                    Settings[SettingsConstants.StartSplitInfo] = (object)Serializer.SerializeXml(splitInfo);
                }
                else
                {
                    Settings.Add(SettingsConstants.StartSplitInfo, Serializer.SerializeXml(splitInfo));
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Returns null when no start split info is stored or its XML cannot be deserialized.
        /// </summary>
        public StudsSplitsPlateInfo GetStartSplitInfo()
        {
            StudsSplitsPlateInfo rs = null;
            try
            {
                if (Settings != null && Settings.ContainsKey(SettingsConstants.StartSplitInfo))
                {
                    return Serializer.DeserializeXml(Settings[SettingsConstants.StartSplitInfo].ToString(), typeof(StudsSplitsPlateInfo), true) as StudsSplitsPlateInfo;
                }
            }
            catch
            {
            }
            return rs;
        }









        /// <summary>
        /// Reads the end gap-in-layer entry as a TJoinGapSplitInfo. Returns null when it is absent
        /// or cannot be deserialized.
        /// </summary>
        public TJoinGapSplitInfo GetEndGapInLayerSplitInfo()
        {
            TJoinGapSplitInfo rs = null;
            try
            {
                if (Settings != null && Settings.ContainsKey(SettingsConstants.EndGapInLayerSplitInfo))
                {
                    return Serializer.DeserializeXml(Settings[SettingsConstants.EndGapInLayerSplitInfo].ToString(), typeof(TJoinGapSplitInfo), true) as TJoinGapSplitInfo;
                }
            }
            catch
            {
            }
            return rs;
        }

        /// <summary>
        /// Serializes the info to XML under EndGapInLayerSplitInfo, replacing any earlier value.
        /// </summary>
        public void SetEndGapInLayerSplitInfo(TJoinGapSplitInfo splitInfo)
        {
            try
            {
                if (Settings == null)
                {
                    Settings = new SerializableDictionary<string, object>();
                }
                if (Settings.ContainsKey(SettingsConstants.EndGapInLayerSplitInfo))
                {
                    Settings[SettingsConstants.EndGapInLayerSplitInfo] = (object)Serializer.SerializeXml(splitInfo);
                }
                else
                {
                    Settings.Add(SettingsConstants.EndGapInLayerSplitInfo, Serializer.SerializeXml(splitInfo));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Serializes the given object to XML under StartGapInLayerSplitInfo, replacing any earlier
        /// value.
        /// </summary>
        public void SetStarGapInLayertSplitInfo(StudsSplitsPlateInfo splitInfo)
        {

            try
            {
                if (Settings == null)
                {
                    Settings = new SerializableDictionary<string, object>();
                }
                if (Settings.ContainsKey(SettingsConstants.StartGapInLayerSplitInfo))
                {
                    Settings[SettingsConstants.StartGapInLayerSplitInfo] = (object)Serializer.SerializeXml(splitInfo);
                }
                else
                {
                    Settings.Add(SettingsConstants.StartGapInLayerSplitInfo, Serializer.SerializeXml(splitInfo));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads the start gap-in-layer entry as a TJoinGapSplitInfo. Returns null when it is
        /// absent or cannot be deserialized.
        /// </summary>
        public TJoinGapSplitInfo GetStartGapInLayerSplitInfo()
        {
            TJoinGapSplitInfo rs = null;
            try
            {
                if (Settings != null && Settings.ContainsKey(SettingsConstants.StartGapInLayerSplitInfo))
                {
                    return Serializer.DeserializeXml(Settings[SettingsConstants.StartGapInLayerSplitInfo].ToString(), typeof(TJoinGapSplitInfo), true) as TJoinGapSplitInfo;
                }
            }
            catch
            {
            }
            return rs;
        }
    }
}
