#pragma warning disable 1591

namespace BTLxXml {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRoot(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class UniversalJoint : X3DRigidJointNode {
        
        private string _anchorPoint;
        
        private string _axis1;
        
        private string _axis2;
        
        private float _stop1Bounce;
        
        private float _stop1ErrorCorrection;
        
        private float _stop2Bounce;
        
        private float _stop2ErrorCorrection;
        
        private string _containerField;
        
        public UniversalJoint() {
            this._anchorPoint = "0 0 0";
            this._axis1 = "0 0 0";
            this._axis2 = "0 0 0";
            this._stop1Bounce = ((float)(0f));
            this._stop1ErrorCorrection = ((float)(0.8f));
            this._stop2Bounce = ((float)(0f));
            this._stop2ErrorCorrection = ((float)(0.8f));
            this._containerField = "joints";
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string anchorPoint {
            get {
                return this._anchorPoint;
            }
            set {
                this._anchorPoint = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string axis1 {
            get {
                return this._axis1;
            }
            set {
                this._axis1 = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string axis2 {
            get {
                return this._axis2;
            }
            set {
                this._axis2 = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float stop1Bounce {
            get {
                return this._stop1Bounce;
            }
            set {
                this._stop1Bounce = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0.8")]
        public float stop1ErrorCorrection {
            get {
                return this._stop1ErrorCorrection;
            }
            set {
                this._stop1ErrorCorrection = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float stop2Bounce {
            get {
                return this._stop2Bounce;
            }
            set {
                this._stop2Bounce = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0.8")]
        public float stop2ErrorCorrection {
            get {
                return this._stop2ErrorCorrection;
            }
            set {
                this._stop2ErrorCorrection = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("joints")]
        public string containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }
    
    /// <remarks/>
    public class LinePickSensor : X3DPickSensorNode {
        
        private X3DGeometryNode _item;
        
        private System.Collections.Generic.List<object> _items;
        
        private string _containerField;
        
        public LinePickSensor() {
            this._items = new System.Collections.Generic.List<object>();
            this._containerField = "children";
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("IndexedLineSet", typeof(IndexedLineSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("LineSet", typeof(LineSet), Order=0)]
        public X3DGeometryNode Item {
            get {
                return this._item;
            }
            set {
                this._item = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Anchor", typeof(Anchor), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Billboard", typeof(Billboard), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("CADAssembly", typeof(CADAssembly), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("CADLayer", typeof(CADLayer), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("CADPart", typeof(CADPart), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Collision", typeof(Collision), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("EspduTransform", typeof(EspduTransform), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Inline", typeof(Inline), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("GeoLocation", typeof(GeoLocation), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("TransmitterPdu", typeof(TransmitterPdu), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Group", typeof(Group), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("HAnimJoint", typeof(HAnimJoint), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("GeoTransform", typeof(GeoTransform), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("LOD", typeof(LOD), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("LayoutGroup", typeof(LayoutGroup), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsSet", typeof(NurbsSet), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("ReceiverPdu", typeof(ReceiverPdu), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("ScreenGroup", typeof(ScreenGroup), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Shape", typeof(Shape), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("SignalPdu", typeof(SignalPdu), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("StaticGroup", typeof(StaticGroup), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Switch", typeof(Switch), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("GeoLOD", typeof(GeoLOD), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Transform", typeof(Transform), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Viewport", typeof(Viewport), Order=1)]
        public System.Collections.Generic.List<object> Items {
            get {
                return this._items;
            }
            set {
                this._items = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("children")]
        public string containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }
    
    /// <remarks/>
    public class LayoutGroup : X3DNode {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class PickableGroup : X3DGroupingNode {
        
        private System.Collections.Generic.List<object> _items;
        
        private System.Collections.Generic.List<string> _objectType;
        
        private bool _pickable;
        
        private string _containerField;
        
        public PickableGroup() {
            this._objectType = new System.Collections.Generic.List<string>();
            this._items = new System.Collections.Generic.List<object>();
            this._objectType = new System.Collections.Generic.List<string>();
            this._objectType.Add("\"ALL\"");
            this._pickable = true;
            this._containerField = "children";
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsPatchSurface", typeof(NurbsPatchSurface), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsSweptSurface", typeof(NurbsSweptSurface), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsSwungSurface", typeof(NurbsSwungSurface), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsTrimmedSurface", typeof(NurbsTrimmedSurface), Order=0)]
        public System.Collections.Generic.List<object> Items {
            get {
                return this._items;
            }
            set {
                this._items = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Collections.Generic.List<string> objectType {
            get {
                return this._objectType;
            }
            set {
                this._objectType = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool pickable {
            get {
                return this._pickable;
            }
            set {
                this._pickable = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("children")]
        public string containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }
    
    /// <remarks/>
    public class PointPickSensor : X3DPickSensorNode {
        
        private PointSet _item;
        
        private System.Collections.Generic.List<object> _items;
        
        private string _containerField;
        
        public PointPickSensor() {
            this._items = new System.Collections.Generic.List<object>();
            this._item = new PointSet();
            this._containerField = "children";
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("PointSet", Order=0)]
        public PointSet Item {
            get {
                return this._item;
            }
            set {
                this._item = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Billboard", typeof(Billboard), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("CADAssembly", typeof(CADAssembly), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("EspduTransform", typeof(EspduTransform), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("CADLayer", typeof(CADLayer), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Collision", typeof(Collision), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("LayoutGroup", typeof(LayoutGroup), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Group", typeof(Group), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("GeoLocation", typeof(GeoLocation), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("GeoTransform", typeof(GeoTransform), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("ReceiverPdu", typeof(ReceiverPdu), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("HAnimJoint", typeof(HAnimJoint), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Inline", typeof(Inline), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("GeoLOD", typeof(GeoLOD), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("LOD", typeof(LOD), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsSet", typeof(NurbsSet), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("CADPart", typeof(CADPart), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("ScreenGroup", typeof(ScreenGroup), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Shape", typeof(Shape), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("SignalPdu", typeof(SignalPdu), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("StaticGroup", typeof(StaticGroup), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Switch", typeof(Switch), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Transform", typeof(Transform), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("TransmitterPdu", typeof(TransmitterPdu), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Viewport", typeof(Viewport), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Anchor", typeof(Anchor), Order=1)]
        public System.Collections.Generic.List<object> Items {
            get {
                return this._items;
            }
            set {
                this._items = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("children")]
        public string containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }
    
    /// <remarks/>
    public class StaticGroup : X3DChildNode {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class PrimitivePickSensor : X3DPickSensorNode {
        
        private X3DGeometryNode _item;
        
        private System.Collections.Generic.List<object> _items;
        
        private string _containerField;
        
        public PrimitivePickSensor() {
            this._items = new System.Collections.Generic.List<object>();
            this._containerField = "children";
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Cone", typeof(Cone), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Box", typeof(Box), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Sphere", typeof(Sphere), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Cylinder", typeof(Cylinder), Order=0)]
        public X3DGeometryNode Item {
            get {
                return this._item;
            }
            set {
                this._item = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Anchor", typeof(Anchor), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("GeoLOD", typeof(GeoLOD), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("StaticGroup", typeof(StaticGroup), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("CADLayer", typeof(CADLayer), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Billboard", typeof(Billboard), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Collision", typeof(Collision), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Inline", typeof(Inline), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("CADPart", typeof(CADPart), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("GeoLocation", typeof(GeoLocation), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Transform", typeof(Transform), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("ScreenGroup", typeof(ScreenGroup), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Shape", typeof(Shape), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("SignalPdu", typeof(SignalPdu), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("LOD", typeof(LOD), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("GeoTransform", typeof(GeoTransform), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Group", typeof(Group), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("HAnimJoint", typeof(HAnimJoint), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("ReceiverPdu", typeof(ReceiverPdu), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsSet", typeof(NurbsSet), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Switch", typeof(Switch), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("LayoutGroup", typeof(LayoutGroup), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("TransmitterPdu", typeof(TransmitterPdu), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Viewport", typeof(Viewport), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("CADAssembly", typeof(CADAssembly), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("EspduTransform", typeof(EspduTransform), Order=1)]
        public System.Collections.Generic.List<object> Items {
            get {
                return this._items;
            }
            set {
                this._items = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("children")]
        public string containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class VolumePickSensor : X3DPickSensorNode {
        
        private X3DGeometryNode _item;
        
        private System.Collections.Generic.List<object> _items;
        
        private string _containerField;
        
        public VolumePickSensor() {
            this._items = new System.Collections.Generic.List<object>();
            this._containerField = "children";
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Cone", typeof(Cone), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Disk2D", typeof(Disk2D), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Circle2D", typeof(Circle2D), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("IndexedTriangleSet", typeof(IndexedTriangleSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Cylinder", typeof(Cylinder), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ArcClose2D", typeof(ArcClose2D), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("IndexedFaceSet", typeof(IndexedFaceSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsPatchSurface", typeof(NurbsPatchSurface), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("LineSet", typeof(LineSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsSweptSurface", typeof(NurbsSweptSurface), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("IndexedQuadSet", typeof(IndexedQuadSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Box", typeof(Box), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Arc2D", typeof(Arc2D), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("IndexedTriangleStripSet", typeof(IndexedTriangleStripSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Extrusion", typeof(Extrusion), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ElevationGrid", typeof(ElevationGrid), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsCurve", typeof(NurbsCurve), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("IndexedLineSet", typeof(IndexedLineSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsSwungSurface", typeof(NurbsSwungSurface), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("IndexedTriangleFanSet", typeof(IndexedTriangleFanSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("GeoElevationGrid", typeof(GeoElevationGrid), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsTrimmedSurface", typeof(NurbsTrimmedSurface), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Rectangle2D", typeof(Rectangle2D), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("PointSet", typeof(PointSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Polyline2D", typeof(Polyline2D), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Polypoint2D", typeof(Polypoint2D), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("QuadSet", typeof(QuadSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("TriangleSet2D", typeof(TriangleSet2D), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Sphere", typeof(Sphere), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Text", typeof(Text), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("TriangleFanSet", typeof(TriangleFanSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("TriangleSet", typeof(TriangleSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("TriangleStripSet", typeof(TriangleStripSet), Order=0)]
        public X3DGeometryNode Item {
            get {
                return this._item;
            }
            set {
                this._item = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Group", typeof(Group), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Anchor", typeof(Anchor), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Billboard", typeof(Billboard), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("EspduTransform", typeof(EspduTransform), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("LayoutGroup", typeof(LayoutGroup), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("ScreenGroup", typeof(ScreenGroup), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Inline", typeof(Inline), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("GeoLOD", typeof(GeoLOD), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("CADPart", typeof(CADPart), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("CADLayer", typeof(CADLayer), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("CADAssembly", typeof(CADAssembly), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("HAnimJoint", typeof(HAnimJoint), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("GeoLocation", typeof(GeoLocation), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Shape", typeof(Shape), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("GeoTransform", typeof(GeoTransform), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Collision", typeof(Collision), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Switch", typeof(Switch), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("ReceiverPdu", typeof(ReceiverPdu), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsSet", typeof(NurbsSet), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("TransmitterPdu", typeof(TransmitterPdu), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("StaticGroup", typeof(StaticGroup), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("LOD", typeof(LOD), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("SignalPdu", typeof(SignalPdu), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Viewport", typeof(Viewport), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Transform", typeof(Transform), Order=1)]
        public System.Collections.Generic.List<object> Items {
            get {
                return this._items;
            }
            set {
                this._items = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("children")]
        public string containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class ColorDamper : X3DDamperNode {
        
        private string _initialDestination;
        
        private string _initialValue;
        
        private string _containerField;
        
        public ColorDamper() {
            this._initialDestination = "0.8 0.8 0.8";
            this._initialValue = "0.8 0.8 0.8";
            this._containerField = "children";
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0.8 0.8 0.8")]
        public string initialDestination {
            get {
                return this._initialDestination;
            }
            set {
                this._initialDestination = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0.8 0.8 0.8")]
        public string initialValue {
            get {
                return this._initialValue;
            }
            set {
                this._initialValue = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("children")]
        public string containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DChaserNode))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DDamperNode))]
    public abstract class X3DFollowerNode : X3DChildNode {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public abstract class X3DChaserNode : X3DFollowerNode {
        
        private double _duration;
        
        public X3DChaserNode() {
            this._duration = 1;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(1D)]
        public double duration {
            get {
                return this._duration;
            }
            set {
                this._duration = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class CoordinateDamper : X3DDamperNode {
        
        private string _initialDestination;
        
        private string _initialValue;
        
        private string _containerField;
        
        public CoordinateDamper() {
            this._initialDestination = "0 0 0";
            this._initialValue = "0 0 0";
            this._containerField = "children";
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string initialDestination {
            get {
                return this._initialDestination;
            }
            set {
                this._initialDestination = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string initialValue {
            get {
                return this._initialValue;
            }
            set {
                this._initialValue = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("children")]
        public string containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class OrientationDamper : X3DDamperNode {
        
        private string _initialDestination;
        
        private string _initialValue;
        
        private string _containerField;
        
        public OrientationDamper() {
            this._initialDestination = "0 1 0 0";
            this._initialValue = "0 1 0 0";
            this._containerField = "children";
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 1 0 0")]
        public string initialDestination {
            get {
                return this._initialDestination;
            }
            set {
                this._initialDestination = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 1 0 0")]
        public string initialValue {
            get {
                return this._initialValue;
            }
            set {
                this._initialValue = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("children")]
        public string containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public abstract class X3DDamperNode : X3DFollowerNode {
        
        private double _tau;
        
        private float _tolerance;
        
        private string _order;
        
        public X3DDamperNode() {
            this._tau = 0.3D;
            this._tolerance = ((float)(-1f));
            this._order = "3";
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0.3D)]
        public double tau {
            get {
                return this._tau;
            }
            set {
                this._tau = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-1")]
        public float tolerance {
            get {
                return this._tolerance;
            }
            set {
                this._tolerance = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("3")]
        public string order {
            get {
                return this._order;
            }
            set {
                this._order = value;
            }
        }
    }
}
