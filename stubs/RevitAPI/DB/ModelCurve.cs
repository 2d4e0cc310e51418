// Stands in for the host's API (Autodesk.Revit.DB.CurveElement, ModelCurve, ModelCurveArray): a curve drawn in the model.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public abstract class CurveElement : Element
    {
        /// <summary>
        /// The stub gives curve elements no category (INVALID), whereas in Revit model lines belong
        /// to the Lines category.
        /// </summary>
        internal CurveElement(Document document, Curve curve)
            : base(document, BuiltInCategory.INVALID)
        {
            SetLocation(new LocationCurve(curve));
        }

        public Curve GeometryCurve
        {
            get => ((LocationCurve)Location).Curve;
            set => ((LocationCurve)Location).Curve = value;
        }
    }

    public class ModelCurve : CurveElement
    {
        internal ModelCurve(Document document, Curve curve)
            : base(document, curve)
        {
        }

        public SketchPlane SketchPlane { get; internal set; }
    }

    public class ModelCurveArray : IEnumerable<ModelCurve>
    {
        private readonly List<ModelCurve> _items = new List<ModelCurve>();

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        [System.Runtime.CompilerServices.IndexerName("ItemAt")]
        public ModelCurve this[int index] => _items[index];

        public ModelCurve get_Item(int index) => _items[index];

        public void Append(ModelCurve curve) => _items.Add(curve);

        public void Clear() => _items.Clear();

        public IEnumerator<ModelCurve> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
