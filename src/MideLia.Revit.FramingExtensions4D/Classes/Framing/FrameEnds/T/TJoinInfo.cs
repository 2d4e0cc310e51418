/*
 * Holds the settings of one T-join: its join type, connection type, rotatable connection config,
 * 180-degree rotation flag, centre vertical segment and the unique id of the connecting wall. The
 * public read-write properties and the parameterless constructor fit XmlSerializer, and LayerGap
 * is kept out of the XML. Only the wall's id is stored, and the wall is resolved in a given
 * document when it is needed.
 */
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using MideLia.ElementUtils;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.Split;
using MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T {
    public class TJoinInfo {
        /// <summary>
        /// Starts as a fresh instance, so ConnectionConfig is non-null unless a caller assigns
        /// null.
        /// </summary>
        private RotatableConnectionBase _connectionConfig = new();
        private bool _rotate180 = false;

        [XmlIgnore] public SegmentSplitInfo LayerGap;

        private TJoinType _joinType;

        private TJoinConnectionType _tConnectionType;
        /// <summary>
        /// Stays null until a caller sets ConnectorWallUID.
        /// </summary>
        private string _connectorWallUid = null;
        private VerticalFrameSegment _centerSegment;

        public RotatableConnectionBase ConnectionConfig {
            get => _connectionConfig;
            set => _connectionConfig = value;
        }

        public TJoinType JoinType {
            get => _joinType;
            set => _joinType = value;
        }

        public string ConnectorWallUID {
            get => _connectorWallUid;
            set => _connectorWallUid = value;
        }

        public VerticalFrameSegment CenterSegment {
            get => _centerSegment;
            set => _centerSegment = value;
        }

        public TJoinConnectionType TConnectionType {
            get => _tConnectionType;
            set => _tConnectionType = value;
        }

        public bool Rotate180 {
            get => _rotate180;
            set => _rotate180 = value;
        }

        public TJoinInfo() {
        }

        /// <summary>
        /// Returns null when the lookup throws or the element found is not a Wall.
        /// </summary>
        public Wall GetConnectorWall(Document doc) {
            try {
                return CollectorUtils.GetElement(doc, ConnectorWallUID) as Wall;
            }
            catch {
                // ignored
            }

            return null;
        }

        /// <summary>
        /// Returns the connecting wall's Width, or 0.0 when the stored id does not resolve to a
        /// Wall.
        /// </summary>
        public double GetWidth(Document doc) {
            var wall = GetConnectorWall(doc);
            if (wall != null) {
                return wall.Width;
            }

            return 0.0;
        }
    }
}
