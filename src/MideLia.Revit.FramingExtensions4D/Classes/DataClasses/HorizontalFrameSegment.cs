/*
 * Holds the data of one horizontal framing segment built around a ProfileCurve: a persistent
 * identity (UID, neighbour UIDs, number, side, splits) plus a settings dictionary. Alongside that
 * are many working values for cuts, angles and lengthening that are excluded from XML. Beam lookup
 * and removal are delegated to the ProfileCurve and return nothing when it is missing.
 * FrameSegment is a lighter segment with only a UID and a ProfileCurve.
 */
using System;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Split;
using MideLia.Revit.FramingExtensions4D.Frame;
using MideLia.Utilities.SerializationUtils;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    [Serializable]
    public class HorizontalFrameSegment : AdditionalSettingsBase, IProfileCurve
    {

        ProfileCurve _profileCurve;
        int _number;

        [System.Xml.Serialization.XmlIgnore]
        public Framing.Update.TopBottomPlates.Services.Miter.EndLengthen LeftLengthen;
        [System.Xml.Serialization.XmlIgnore]
        public Framing.Update.TopBottomPlates.Services.Miter.EndLengthen RightLengthen;

        [System.Xml.Serialization.XmlIgnore]
        public Framing.Update.TopBottomPlates.Services.Miter.EndLengthen CurveFacePlane;

        [System.Xml.Serialization.XmlIgnore]
        public double StartAngleTop;

        /// <summary>
        /// A fresh Angles per segment; not serialized.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Angles Angles = new Angles();

        [System.Xml.Serialization.XmlIgnore]
        public double StartRimAngleWithGround;
        [System.Xml.Serialization.XmlIgnore]
        public double EndRimAngleWithGround;

        [System.Xml.Serialization.XmlIgnore]
        public double EndAngleTop;

        [System.Xml.Serialization.XmlIgnore]
        public double StartAngleBottom;
        [System.Xml.Serialization.XmlIgnore]
        public double EndAngleBottom;
        [System.Xml.Serialization.XmlIgnore]
        public double CutStartHeight;
        [System.Xml.Serialization.XmlIgnore]
        public double StartTAngle;
        [System.Xml.Serialization.XmlIgnore]
        public double EndTAngle;
        [System.Xml.Serialization.XmlIgnore]
        public double cutEndHeight;
        [System.Xml.Serialization.XmlIgnore]
        public double StartFlange;
        [System.Xml.Serialization.XmlIgnore]
        public int RowNumber;
        [System.Xml.Serialization.XmlIgnore]
        public double spacing = -1;
        [System.Xml.Serialization.XmlIgnore]
        public double startOffset;
        [System.Xml.Serialization.XmlIgnore]
        public double startExtension;
        [System.Xml.Serialization.XmlIgnore]
        public double endOffset;
        [System.Xml.Serialization.XmlIgnore]
        public double endExtension;
        [System.Xml.Serialization.XmlIgnore]
        public double endFlange;
        [System.Xml.Serialization.XmlIgnore]
        public bool last;

        FrameSide _side;

        string _UID;

        string _leftUID;
        string _rightUID;

        private SegmentSplits _splits;

        /// <summary>
        /// The backing fields are XML-ignored, but XmlSerializer writes public read/write
        /// properties, so offsets and extensions are persisted through these four properties.
        /// </summary>
        public double EndOffset
        {
            get { return endOffset; }
            set { endOffset = value; }
        }
        public double EndExtension
        {
            get { return endExtension; }
            set { endExtension = value; }
        }
        public double StartExtension
        {
            get { return startExtension; }
            set { startExtension = value; }
        }
        public double StartOffset
        {
            get { return startOffset; }
            set { startOffset = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public FamilyInstance JoinsToOnStart { get; set; }
        [System.Xml.Serialization.XmlIgnore]
        public FamilyInstance JoinsToOnEnd { get; set; }

        public string RightUID
        {
            get { return _rightUID; }
            set { _rightUID = value; }
        }

        public string LeftUID
        {
            get { return _leftUID; }
            set { _leftUID = value; }
        }

        public string UID
        {
            get { return _UID; }
            set { _UID = value; }
        }

        public FrameSide Side
        {
            get { return _side; }
            set { _side = value; }
        }

        public int Number
        {
            get
            {
                return _number;
            }

            set
            {
                _number = value;
            }
        }

        public ProfileCurve ProfileCurve
        {
            get
            {
                return _profileCurve;
            }

            set
            {
                _profileCurve = value;
            }
        }

        public SegmentSplits Splits { get => _splits; set => _splits = value; }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor; this one leaves every member at
        /// its default, UID included.
        /// </summary>
        public HorizontalFrameSegment() { }

        public HorizontalFrameSegment(Curve curve, int number, FrameSide side, FamilySymbol framingSymbol) : this()
        {
            _profileCurve = new ProfileCurve(curve, framingSymbol);
            _number = number;
            _side = side;
            // Each constructed segment gets a new GUID string as its UID.
            _UID = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Named settings stored with the segment; values set with SetSerializedSetting are kept
        /// as their XML text.
        /// </summary>
        public SerializableDictionary<string, object> Settings { get; set; }

        public bool HasSetting(string key)
        {
            // Creates the dictionary when it is missing and reports false, so the setters can call
            // this to make sure Settings exists.
            if (Settings == null)
            {
                Settings = new SerializableDictionary<string, object>();
                return false;
            }
            return Settings.ContainsKey(key);
        }

        public bool GetSetting<T>(string key, out T value)
        {
            value = default(T);
            // False both when the key is missing and when the stored value is not a T. A value
            // stored by SetSerializedSetting is its XML text, so it matches only when T is string.
            if (HasSetting(key) && Settings[key] is T typed)
            {
                value = typed;
                return true;
            }
            return false;
        }

        public void SetSetting<T>(string key, T value)
        {
            // Called only to create the dictionary; an existing key is overwritten.
            HasSetting(key);
            Settings[key] = value;
        }

        /// <summary>
        /// True when a value was stored under the key (by SetSerializedSetting or SetSetting).
        /// </summary>
        public bool HasSerializedSetting(string key)
        {
            // Same check as HasSetting, so it cannot tell a serialized value from one stored by
            // SetSetting.
            return HasSetting(key);
        }

        /// <summary>
        /// Stores the value under the key as its XML text.
        /// </summary>
        public void SetSerializedSetting<T>(string key, T value)
        {
            HasSetting(key);
            Settings[key] = Serializer.SerializeXml(value);
        }

        public System.Collections.Generic.List<FamilyInstance> GetAllBeams(Document doc)
        {
            if (ProfileCurve != null)
            {
                // Passes true to ProfileCurve.GetAllBeams; a segment with no curve gives an empty
                // list.
                return ProfileCurve.GetAllBeams(doc, true);
            }
            return new System.Collections.Generic.List<FamilyInstance>();
        }

        public void RemoveAllBeams(Document doc)
        {
            if (ProfileCurve != null)
            {
                // Does nothing when there is no curve.
                ProfileCurve.RemoveAllBeams(doc);
            }
        }
    }

    public class FrameSegment : IProfileCurve
    {
        public string UID { get; set; }

        public ProfileCurve ProfileCurve { get; set; }
        
        public FrameSegment() { }

        public FrameSegment(Curve curve, FamilySymbol framingSymbol)
        {
            ProfileCurve = new ProfileCurve(curve, framingSymbol);
            // Each constructed segment gets a new GUID string as its UID.
            this.UID = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Вернуть все брусья данного сегмента 
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public System.Collections.Generic.List<FamilyInstance> GetAllBeams(Document doc)
        {
            if (ProfileCurve != null)
            {
                return ProfileCurve.GetAllBeams(doc, true);
            }
            return new System.Collections.Generic.List<FamilyInstance>();
        }
    }
}
