using System;
using System.Globalization;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Utility;

namespace MideLia.Revit.FramingExtensions4D.Classes.Split
{
    /// <summary>
    /// Where and why the plates (or other members) of a frame are split: the splitting plane, the
    /// gap left at it, which plates it splits and the reason. The settings hold the details the
    /// split came with (SettingsConstants keys): plain values added directly, and objects stored
    /// as XML text with SetSerializedSetting.
    /// </summary>
    public class SegmentSplitInfo : AdditionalSerializableSettingsBase
    {
        public SplitReasons SplitReason { get; set; }

        private FrameDatumPlane _splitPlane;
        private Revit.Extentions.Serialization.XYZ _splitPlaneOrigin;
        private Revit.Extentions.Serialization.XYZ _splitPlaneNormal;

        /// <summary>
        /// The plane the members are split at. The frame's XML keeps its origin and normal; a
        /// split read back gets a plane from them (without the host's directions).
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public FrameDatumPlane SplitPlane
        {
            get
            {
                if (_splitPlane == null && _splitPlaneOrigin != null && _splitPlaneNormal != null)
                {
                    _splitPlane = new FrameDatumPlane(null,
                        Autodesk.Revit.DB.Plane.CreateByNormalAndOrigin(_splitPlaneNormal.GetXYZ(), _splitPlaneOrigin.GetXYZ()));
                }
                return _splitPlane;
            }
            set { _splitPlane = value; }
        }

        public Revit.Extentions.Serialization.XYZ SplitPlaneOrigin
        {
            get { return _splitPlane?.FramePlane != null ? new Revit.Extentions.Serialization.XYZ(_splitPlane.FramePlane.Origin) : _splitPlaneOrigin; }
            set { _splitPlaneOrigin = value; }
        }

        public Revit.Extentions.Serialization.XYZ SplitPlaneNormal
        {
            get { return _splitPlane?.FramePlane != null ? new Revit.Extentions.Serialization.XYZ(_splitPlane.FramePlane.Normal) : _splitPlaneNormal; }
            set { _splitPlaneNormal = value; }
        }

        /// <summary>
        /// Width of the gap at the split (centred on the plane); 0 for a plain cut.
        /// </summary>
        public double SplitOffset { get; set; }

        public SplitPlateTypes SplitPlateType { get; set; }

        public bool HasSetting(string key)
        {
            return key != null && Settings != null && Settings.ContainsKey(key);
        }

        /// <summary>
        /// The setting as text (invariant culture), or null when it is not set.
        /// </summary>
        public string GetSetting(string key)
        {
            if (!HasSetting(key) || Settings[key] == null)
            {
                return null;
            }
            return Convert.ToString(Settings[key], CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The setting as a flag: a stored bool, or text that reads as true; false when not set.
        /// </summary>
        public bool GetSettingBool(string key)
        {
            if (!HasSetting(key))
            {
                return false;
            }
            object value = Settings[key];
            if (value is bool flag)
            {
                return flag;
            }
            bool parsed;
            string text = value?.ToString().Trim();
            if (text != null && text.StartsWith("<"))
            {
                return GetSerializedSetting<bool>(key);
            }
            return bool.TryParse(text, out parsed) && parsed;
        }
    }
}
