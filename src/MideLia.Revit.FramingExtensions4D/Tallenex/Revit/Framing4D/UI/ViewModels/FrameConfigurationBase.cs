/*
 * Holds one configuration entry, keyed by a GUID string, with a name, a configuration type and a
 * structural material that starts as wood. DisplayName is left out of XML serialization and falls
 * back to Name when blank, so only Name, Guid, Ct and the material travel through the serializer.
 * GetNone builds a placeholder entry named after the NONE type's description.
 */
using System.Xml.Serialization;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB.Structure;

namespace Tallenex.Revit.Framing4D.UI.ViewModels
{
    public class FrameConfigurationBase
    {
        private string _name;
        private string _displayName;
        private string _guid;
        private ConfigurationType _ct;

        public StructuralMaterialType StrMaterialType = StructuralMaterialType.Wood;
        public ConfigurationType Ct
        {
            get { return _ct; }
            set { _ct = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [XmlIgnore]
        public string DisplayName
        {
            get
            {
                // A null, empty or whitespace-only display name, such as "  ", yields Name
                // instead.
                if (string.IsNullOrWhiteSpace(_displayName))
                    return Name;
                return _displayName;
            }
            set { _displayName = value; }
        }

        public string Guid
        {
            get { return _guid; }
            set { _guid = value; }
        }
        
        public FrameConfigurationBase() { }

        public FrameConfigurationBase(string name, string guid, ConfigurationType configurationType, int structuralMaterialType, string displayName = null)
        {
            _name = name;
            _guid = guid;
            Ct = configurationType;
            // Casting an int to an enum does not check range, so a code outside the defined values
            // is stored as that raw number.
            try { StrMaterialType = (StructuralMaterialType) structuralMaterialType; }
            catch { }
            _displayName = displayName;
        }

        public static FrameConfigurationBase GetNone()
        {
            // The placeholder uses GUID "-1", type NONE and material code 0.
            return new FrameConfigurationBase(GetNoneString(), "-1", ConfigurationType.NONE, 0);
        }

        public static string GetNoneString()
        {
            return EnumHellper.GetDescription(ConfigurationType.NONE);
        }
    }
}
