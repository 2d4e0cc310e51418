/*
 * Converts a Revit line or arc into start and end points, plus a middle point for arcs only,
 * stored as serialization XYZ values. It then rebuilds a Revit line or arc, a direction vector or
 * a length from those points. The constructors and most methods catch every exception, so a failed
 * conversion leaves points null instead of throwing. Callers must therefore check for null or zero
 * results.
 */
using System;
using MideLia.Geometry;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// Сериализуемый объект, описывающий параметры отрезка - линии или дуги.
    /// </summary>
    public class SerializableCurve
    {
        private Extentions.Serialization.XYZ startPoint;
        private Extentions.Serialization.XYZ endPoint;
        private Extentions.Serialization.XYZ midPoint;

        /// <summary>
        /// Координаты начала кривой.
        /// </summary>
        public Extentions.Serialization.XYZ StartPoint
        {
            get { return startPoint; }
            set { startPoint = value; }
        }

        /// <summary>
        /// Координаты конца кривой.
        /// </summary>
        public Extentions.Serialization.XYZ EndPoint
        {
            get { return endPoint; }
            set { endPoint = value; }
        }

        /// <summary>
        /// Координаты точки посередине кривой.
        /// </summary>
        public Extentions.Serialization.XYZ MidPoint
        {
            get { return midPoint; }
            set { midPoint = value; }
        }

        public SerializableCurve()
        { }

        public SerializableCurve(Autodesk.Revit.DB.Curve curve)
        {
            // A null curve leaves all three points null, so GetLine then returns null and
            // GetVector returns the zero vector.
            if (curve != null)
            {
                try
                {
                    startPoint = new Extentions.Serialization.XYZ(CurveUtils.GetEndPoint(curve, 0));
                    endPoint = new Extentions.Serialization.XYZ(CurveUtils.GetEndPoint(curve, 1));
                    // A non-null MidPoint marks the stored curve as an arc; for lines it stays
                    // null, and GetArc cannot be used.
                    if (curve is Autodesk.Revit.DB.Arc)
                    {
                        midPoint = new Extentions.Serialization.XYZ(CurveUtils.GetMiddlePointOfCurve(curve));
                    }
                }
                catch (Exception e)
                {
                    
                }
            }
        }

        public SerializableCurve(Autodesk.Revit.DB.XYZ start, Autodesk.Revit.DB.XYZ end)
        {
            try
            {
                startPoint = new Extentions.Serialization.XYZ(start);
                endPoint = new Extentions.Serialization.XYZ(end);
            }
            catch (Exception e)
            {
                
            }
        }

        /// <summary>
        /// Получает экземпляр типа Line, соответствующий данному экземпляру SerializableCurve
        /// </summary>
        /// <returns>Дополнительный экземпляр типа Line, соответствующий данному экземпляру SerializableCurve</returns>
        public Autodesk.Revit.DB.Line GetLine()
        {
            Autodesk.Revit.DB.Line line = null;
            try
            {
                // Both ends are needed; if either is missing, the method returns null rather than
                // a partial line.
                if (this.StartPoint != null && this.EndPoint != null)
                {
                    line = LineUtils.NewLineBound(this.startPoint.GetXYZ(), this.EndPoint.GetXYZ());
                }
            }
            catch (Exception e)
            { }

            return line;
        }

        public Autodesk.Revit.DB.XYZ GetVector()
        {
            // Zero is returned whenever an endpoint is missing or the vector helper throws, so a
            // zero vector does not prove the points coincide.
            Autodesk.Revit.DB.XYZ vector = Autodesk.Revit.DB.XYZ.Zero;
            try
            {
                if (this.StartPoint != null && this.EndPoint != null)
                {
                    vector = VectorUtils.GetVector(this.startPoint.GetXYZ(), this.EndPoint.GetXYZ());
                }
            }
            catch (Exception e)
            { }

            return vector;
        }

        public double GetLength()
        {
            try
            {
                // A null endpoint throws here and is caught, so 0.0 comes back both for missing
                // points and for identical points.
                return this.StartPoint.GetXYZ().DistanceTo(this.EndPoint.GetXYZ());
            }
            catch (Exception e)
            { }

            return 0.0;
        }
        
        public SerializableCurve Clone()
        {
            // The copy goes through the two-point constructor, so it has no MidPoint. Nothing is
            // caught here, so a null start or end point throws.
            return new SerializableCurve(startPoint.GetXYZ(), endPoint.GetXYZ());
        }

        internal Autodesk.Revit.DB.Arc GetArc()
        {
            // Unlike the other getters, this catches nothing. Arc.Create takes the two ends and a
            // point on the arc, so a null MidPoint, left by any curve that was not an Arc, throws.
            return Autodesk.Revit.DB.Arc.Create(this.StartPoint.GetXYZ(), this.EndPoint.GetXYZ(), this.MidPoint.GetXYZ());
        }
    }
}
