using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using System.Xml.Serialization;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Frame;
using System;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// Конструктивный элемент фронтона - левый скат.
    /// </summary>
    public class BottomLeftProfileSegment : BottomProfileSegment
    {
        /// <summary>
        /// Конструктор без параметров.
        /// </summary>
        public BottomLeftProfileSegment()
        {
        }

        /// <summary>
        /// Совместимый конструктор для создания сегмента конструкции
        /// рамного щита на основе кривой.
        /// </summary>
        /// <param name="curve">Кривая, определяющая положение и габаритные размеры сегмента.</param>
        /// <param name="number"></param>
        /// <param name="framingSymbol">Тип элемента конструкции рамного щита,
        /// определяющий фактические размеры сегмента конструкции.</param>
        public BottomLeftProfileSegment(Curve curve, int number, FamilySymbol framingSymbol, FrameSide frameSide = FrameSide.Left )
        {
            // The curve is wrapped together with the framing symbol, so the stored profile carries
            // the member's actual section size as well as its geometry.
            ProfileCurve = new ProfileCurve(curve, framingSymbol);
            Side = frameSide;
            // A fresh UID is made on each construction from a curve. Objects restored through the
            // parameterless constructor keep whatever UID the saved data holds.
            UID = Guid.NewGuid().ToString();
            Number = number;
        }

        /// <summary>
        /// Длина сегмента.
        /// </summary>
        public double L_L { get => Length; set => Length = value; }
        
        /// <summary>
        /// Длина чистового отреза сегмента.
        /// </summary>
        public double L_L_Drop { get => LengthDrop; set => LengthDrop = value; }
        
        /// <summary>
        /// Уклон сегмента.
        /// </summary>
        public double PitchL { get => Pitch; set => Pitch = value; }
    }

    /// <summary>
    /// Конструктивный элемент фронтона - правый скат.
    /// </summary>
    public class BottomRightProfileSegment : BottomProfileSegment
    {
        /// <summary>
        /// Конструктор без параметров.
        /// </summary>
        public BottomRightProfileSegment()
        {
        }

        /// <summary>
        /// Совместимый конструктор для создания сегмента конструкции
        /// рамного щита на основе кривой.
        /// </summary>
        /// <param name="curve">Кривая, определяющая положение и габаритные размеры сегмента.</param>
        /// <param name="number"></param>
        /// <param name="framingSymbol">Тип элемента конструкции рамного щита,
        /// определяющий фактические размеры сегмента конструкции.</param>
        public BottomRightProfileSegment(Curve curve,
            int number,
            FamilySymbol framingSymbol, FrameSide frameSide = FrameSide.Right)
        {
            // The side defaults to Right, but a caller may pass any FrameSide value and it is
            // stored unchanged.
            ProfileCurve = new ProfileCurve(curve, framingSymbol);
            Side = frameSide;
            // As on the left slope, the UID is new for every segment built from a curve.
            UID = Guid.NewGuid().ToString();
            Number = number;
        }

        /// <summary>
        /// Длина сегмента.
        /// </summary>
        public double L_R { get => Length; set => Length = value; }

        /// <summary>
        /// Длина чистового отреза сегмента.
        /// </summary>
        public double L_R_Drop { get => LengthDrop; set => LengthDrop = value; }

        /// <summary>
        /// Уклон сегмента.
        /// </summary>
        public double PitchR { get => Pitch; set => Pitch = value; }
    }
}
