/*
 * Holds the naming and identity data shared by custom join configurations and exposes it through
 * the XML configuration interfaces. Each instance starts with a new random GUID and an empty name.
 * Identity is built lazily from ConnectionType and the current wood-tool flag the first time it is
 * read, so ConnectionType must be set before that read; later changes to ConnectionType do not
 * rebuild it.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Repository.Configuration;
using MideLia.Repository.Configuration.Interfaces;
using MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using MideLia.Revit.WPFStyles.ObservableCollections;
using System;

namespace MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    public partial class CustomJoinVmBase : IXmlConfiguration, IConfiguration
    {
        /// <summary>
        /// Each instance gets its own fresh GUID, which loading or a converter can overwrite
        /// through the setter.
        /// </summary>
        private string _GUID = System.Guid.NewGuid().ToString();
        private string _configurationName = "";

        private bool _isPedefinedConfig = false;

        private CustomJoinTypeIdentity _identity;

        public ObservableCollectionEx<ItemInJoinVm> Items { get; set; }
        public string GUID
        {
            get
            {
                return _GUID;
            }

            set
            {
                _GUID = value;
            }
        }
        public string ConfigurationName
        {
            get
            {
                return _configurationName;
            }

            set
            {
                _configurationName = value;
            }
        }

        public bool IsPedefinedConfig
        {
            get
            {
                return _isPedefinedConfig;
            }

            set
            {
                _isPedefinedConfig = value;
            }
        }
        /// <summary>
        /// Excluded from XML serialization, so a loaded configuration does not get this value back
        /// from the file.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public WallJoinType ConnectionType
        {
            get
            {
                return _connectionType;
            }

            set
            {
                _connectionType = value;

            }
        }
        public CustomJoinTypeIdentity Identity
        {
            get
            {
                // Assigning null through the setter makes the next read rebuild the identity from
                // whatever ConnectionType holds at that moment.
                if (_identity == null)
                {
                    _identity = new CustomJoinTypeIdentity(ConnectionType, GLOBAL_STATE.IsWoodTool());
                }
                return _identity;
            }

            set
            {
                _identity = value;
            }
        }
    }
}
