using MideLia.Geometry;
using MideLia.Revit.Extentions.Serialization;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;
using System.Xml.Serialization;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// Конструктивный элемент рамного щита - сегмент профиля.
    /// </summary>
    public class ProfileSideSegment
    {
        /// <summary>
        /// These fields are exposed through public read-write properties, so XmlSerializer can
        /// round-trip the side, the curve and the number.
        /// </summary>
        private ProfileCurve _profileCurve;
        private int _number;
        private FrameSide _side;

        /// <summary>
        /// Конструктор без параметров.
        /// </summary>
        public ProfileSideSegment()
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
        public ProfileSideSegment(Curve curve, int number, FrameSide side, FamilySymbol framingSymbol)
        {
            // Unlike the slope segments, this class gets no UID. It is identified only by its
            // number and side.
            _profileCurve = new ProfileCurve(curve, framingSymbol);
            _number = number;
            // The side is taken from the caller and is not checked against the curve's position.
            _side = side;
        }

        /// <summary>
        /// Сторона сегмента.
        /// </summary>
        public FrameSide Side { get => _side; set => _side = value; }


        /// <summary>
        /// Кривая сегмента.
        /// </summary>
        public ProfileCurve ProfileCurve { get => _profileCurve; set => _profileCurve = value; }
        
        /// <summary>
        /// Номер сегмента.
        /// </summary>
        public int Number { get => _number; set => _number = value; }
    }
}
