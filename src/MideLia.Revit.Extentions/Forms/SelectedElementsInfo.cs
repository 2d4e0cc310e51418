/*
 * Holds one Revit element's placement data (id, insertion point, host element, facing and hand
 * orientation vectors, and rotation) as read/write properties, with no validation or computation.
 */
using Autodesk.Revit.DB;

namespace MideLia.Revit.Extentions.Forms
{
    public class SelectedElementsInfo
    {
        private ElementId _id;
        private XYZ _insertionPoint;
        private Element _host;
        private XYZ _facingOrientation;
        private XYZ _handOrientation;
        /// <summary>
        /// The rotation value is stored as given; nothing here converts its units or normalizes it.
        /// </summary>
        private double _rotation;

        public XYZ HandOrientation
        {
            get => _handOrientation;
            set => _handOrientation = value;
        }

        public XYZ FacingOrientation
        {
            get => _facingOrientation;
            set => _facingOrientation = value;
        }

        public double Rotation
        {
            get => _rotation;
            set => _rotation = value;
        }

        public Element Host
        {
            get => _host;
            set => _host = value;
        }

        /// <summary>
        /// Leaves the facing and hand orientations null and the rotation zero, so callers reading
        /// those properties must handle the unset case.
        /// </summary>
        public SelectedElementsInfo(ElementId id, XYZ insertionPoint, Element host)
        {
            _id = id;
            _insertionPoint = insertionPoint;
            _host = host;
        }
        
        /// <summary>
        /// Sets every placement value at once, keeping each argument as passed, including nulls.
        /// </summary>
        public SelectedElementsInfo(ElementId id, XYZ insertionPoint, Element host, XYZ facing, double rotation, XYZ handOrientation)
        {
            _id = id;
            _insertionPoint = insertionPoint;
            _host = host;
            _facingOrientation = facing;
            _rotation = rotation;
            _handOrientation = handOrientation;
        }

        public XYZ InsertionPoint
        {
            get { return _insertionPoint; }
            set
            {
                _insertionPoint = value;
            }
        }

        public ElementId Id
        {
            get { return _id; }
            set
            {
                _id = value;
            }
        }
    }
}
