using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using System.Xml.Serialization;
using System;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Frame;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// Конструктивный элемент рамного щита контура - профиль сегмента.
    /// </summary>
    [XmlInclude(typeof(System.Collections.Generic.List<LeftTopProfileSegment>))]
    [XmlInclude(typeof(System.Collections.Generic.List<RightTopProfileSegment>))]
    public class TopProfileSegment : Profile.ProfileSegment
    {
        /// <summary>
        /// Конструктор без параметров.
        /// </summary>
        public TopProfileSegment()
        {
        }

        /// <summary>
        /// Совместимый конструктор для создания сегмента конструкции
        /// рамного щита на основе кривой.
        /// </summary>
        /// <param name="curve">Кривая, определяющая положение и габаритные размеры сегмента.</param>
        /// <param name="number"></param>
        /// <param name="side"></param>
        /// <param name="framingSymbol">Тип элемента конструкции рамного щита,
        /// определяющий фактические размеры сегмента конструкции.</param>
        public TopProfileSegment(Curve curve,
            int number,
            FrameSide side,
            FamilySymbol framingSymbol)
            
        {
            // The general top segment takes its side from the caller and gets both a number and a
            // new UID.
            ProfileCurve = new ProfileCurve(curve, framingSymbol);
            Number = number;
            Side = side;
            UID = Guid.NewGuid().ToString();
        }
    }
    
    /// <summary>
    /// Конструктивный элемент рамного щита - левый скат.
    /// </summary>
    public class LeftTopProfileSegment : TopProfileSegment
    {
        /// <summary>
        /// Конструктор без параметров.
        /// </summary>
        public LeftTopProfileSegment()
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
        public LeftTopProfileSegment(Curve curve,int number, FamilySymbol framingSymbol, FrameSide frameSide = FrameSide.Left)
        {
            // The left top segment assigns the number passed in.
            ProfileCurve = new ProfileCurve(curve, framingSymbol);
            Number = number;
            Side = frameSide;
            // A new UID is made for every segment built from a curve.
            UID = Guid.NewGuid().ToString();;
        }

        /// <summary>
        /// Длина левого ската (горизонтальная проекция).
        /// </summary>
        public double L_L { get => Length; set => Length = value; }
       
        /// <summary>
        /// Длина чистового отреза левого ската (горизонтальная проекция).
        /// </summary>
        public double L_L_Drop { get => LengthDrop; set => LengthDrop=value; }
        
        /// <summary>
        /// Уклон левого ската.
        /// </summary>
        public double PitchL { get => Pitch; set => Pitch = value; }
    }

    /// <summary>
    /// Конструктивный элемент рамного щита - правый скат.
    /// </summary>
    public class RightTopProfileSegment : TopProfileSegment
    {
        /// <summary>
        /// Конструктор без параметров.
        /// </summary>
        public RightTopProfileSegment()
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
        public RightTopProfileSegment(Curve curve,
            int number,
            FamilySymbol framingSymbol, FrameSide frameSide = FrameSide.Right)
           
        {
            // Like the left segment, this stores the number passed in.
            ProfileCurve = new ProfileCurve(curve, framingSymbol);
            Number = number;
            Side = frameSide;
            UID = Guid.NewGuid().ToString();;
        }

        /// <summary>
        /// Длина правого ската (горизонтальная проекция).
        /// </summary>
        public double L_R { get => Length; set => Length = value; }

        /// <summary>
        /// Длина конструктивного элемента фронтона.
        /// </summary>
        public double L_R_Drop { get => LengthDrop; set => LengthDrop = value; }

        /// <summary>
        /// Уклон правого ската.
        /// </summary>
        public double PitchR { get => Pitch; set => Pitch = value; }
    }
}
