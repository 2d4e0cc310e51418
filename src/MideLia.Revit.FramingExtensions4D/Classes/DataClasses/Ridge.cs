using System.Xml.Serialization;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Frame;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// These helpers decide whether a ridge of one type may be used where another type is allowed.
    /// </summary>
    public static class RidgeTypeExtensions
    {
        /// <summary>
        /// RidgeType.Any as the allowed type accepts any ridge. NonSteeped as the allowed type
        /// accepts any of the three non-stepped variants. Any other allowed type must match
        /// exactly, so NonSteepedTop allowed rejects a NonSteeped ridge.
        /// </summary>
        public static bool AllowRidge(this RidgeType current, RidgeType allowed) =>
            allowed == RidgeType.Any || current == allowed || (allowed == RidgeType.NonSteeped && current.IsNonSteeped());

        /// <summary>
        /// This groups the plain, bottom and top non-stepped variants together.
        /// </summary>
        public static bool IsNonSteeped(this RidgeType ridgeType) =>
            ridgeType == RidgeType.NonSteeped || ridgeType == RidgeType.NonSteepedBottom || ridgeType == RidgeType.NonSteepedTop;
    }

    /// <summary>
    /// Вертикальная конструкции рамного щита - конек.
    /// </summary>
    public class Ridge : VerticalFrameSegment
    {
        /// <summary>
        /// Тип конька.
        /// </summary>
        public RidgeType RidgeType { get; set; } = RidgeType.NonSteeped;

        /// <summary>
        /// Конструктор без параметров.
        /// </summary>
        public Ridge()
        {
        }

        /// <summary>
        /// Совместимый конструктор для создания сегмента конструкции
        /// рамного щита - конек на основе кривой.
        /// </summary>
        /// <param name="curve">Кривая, определяющая положение и габаритные размеры сегмента.</param>
        /// <param name="number"></param>
        /// <param name="framingSymbol">Тип элемента конструкции рамного щита,
        /// определяющий фактические размеры сегмента конструкции.</param>
        public Ridge(Curve curve, int number, FamilySymbol framingSymbol) : 
            base(curve, number, FrameSide.Center, framingSymbol)
        {
        }
    }
}
