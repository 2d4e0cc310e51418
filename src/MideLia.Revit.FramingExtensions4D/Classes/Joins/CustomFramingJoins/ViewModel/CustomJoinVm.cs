using System.IO;
using MideLia.Utilities;
using MideLia.Utilities.SerializationUtils;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    /// <summary>
    /// A custom join configuration as the editor and the repository of its identity handle it.
    /// </summary>
    public class CustomJoinVm : CustomJoinVmBase
    {
        /// <summary>
        /// The configurations the user can pick from in the editor (not stored).
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public ObservableCollectionEx<CustomJoinVm> AllAvailableConfigurations { get; set; } = new ObservableCollectionEx<CustomJoinVm>();

        /// <summary>
        /// True while the join is edited for wall reinforcement (no opening positions).
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool IsWallReinforcementEnviroment { get; set; }

        /// <summary>
        /// Saves the configuration as "&lt;name&gt;.xml" in the folder of its identity's
        /// repository. The repository itself is not opened: opening an empty one saves its default
        /// configuration through this method.
        /// </summary>
        public void Persist()
        {
            Serializer.SerializeXml(this, Path.Combine(CustomJoinVmRepository.GetPathToConfigs(Identity),
                StringUtils.PrepareFileName(ConfigurationName) + ".xml"));
        }

        /// <summary>
        /// A deep copy made through the configuration's XML form.
        /// </summary>
        public CustomJoinVm CloneXML()
        {
            var clone = Serializer.CloneObjectByXmlSerialization(this);
            clone.Identity = Identity;
            return clone;
        }
    }
}
