using System.Xml.Serialization;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Frame;
using System;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// Узел профиля рамного щита для построения профиля сегмента/ов конструкций рамного щита контура.
    /// </summary>
    [XmlInclude(typeof(System.Collections.Generic.List<TopLeftProfileNode>))]
    [XmlInclude(typeof(System.Collections.Generic.List<TopRightProfileNode>))]
    public class TopProfileNode : Profile.ProfileNode
    {
        /// <summary>
        /// Конструктор без параметров.
        /// </summary>
        public TopProfileNode()
        {
        }

        /// <summary>
        /// Признак удаления узла.
        /// </summary>
        public bool Deleted { get; set; }
    }
    /// <summary>
    /// Узел профиля левого ската для построения профиля сегмента/ов конструкций рамного щита контура
    /// слева.
    /// </summary>
    public class TopLeftProfileNode : TopProfileNode
    {
        /// <summary>
        /// Конструктор без параметров.
        /// </summary>
        public TopLeftProfileNode()
        {
        }

        /// <summary>
        /// Основной конструктор узла профиля левого ската.
        /// </summary>
        /// <param name="dr">Смещение оси профиля крыши от уровня базовой плоскости (внутренней гр. сечения
        /// конструкций кровли).</param>
        /// <param name="number">номер узла</param>
        public TopLeftProfileNode(double dr, int number)
        {
            // DL writes to the shared DLR field of the base node, so left and right nodes keep
            // their offset in the same storage.
            DL = dr;
            Number = number;
            // Every node built with this constructor gets a new UID. A restored node keeps its
            // saved one.
            UID = Guid.NewGuid().ToString();
        }
        
        /// <summary>
        /// Смещение оси профиля левого ската крыши от уровня базовой плоскости (внутренней гр. сечения
        /// конструкций кровли).
        /// </summary>
        public double DL { get => DLR; set => DLR = value; }
        /// <summary>
        /// номер узла
        /// </summary>
        new public int Number { get => base.Number; set => base.Number = value; }
    }
    /// <summary>
    /// Узел профиля левого ската для построения профиля сегмента/ов конструкций рамного щита контура
    /// справа.
    /// </summary>
    public class TopRightProfileNode : TopProfileNode
    {
        /// <summary>
        /// Конструктор без параметров.
        /// </summary>
        public TopRightProfileNode()
        {
        }

        /// <summary>
        /// Основной конструктор узла профиля правого ската.
        /// </summary>
        /// <param name="dr">Смещение оси профиля крыши от уровня базовой плоскости (внутренней гр. сечения
        /// конструкций кровли).</param>
        public TopRightProfileNode(double dr, int number)
        {
            // DR is the right-side name for the same DLR value in the base node.
            DR = dr;
            Number = number;
            UID = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Смещение оси профиля правого ската крыши от уровня базовой плоскости (внутренней гр. сечения
        /// конструкций кровли).
        /// </summary>
        public double DR { get => DLR; set => DLR = value; }
        /// <summary>
        /// Hides the base Number so it is serialized under this type, while still reading and
        /// writing the same base value.
        /// </summary>
        new public int Number { get => base.Number; set => base.Number = value; }
    }

    /// <summary>
    /// Объединяет узлы отсечки с одинаковыми координатами
    /// </summary>
    public class TopProfileNodeGroup
    {

        /// <summary>
        /// Groups cut-off nodes that share coordinates. The UID is not generated here and stays
        /// null until it is set.
        /// </summary>
        private string _UID;
        /// <summary>
        /// Уникальный идентификатор
        /// </summary>
        public string UID { get { return _UID; } set { _UID = value; } }



        private FrameSide _side;
       /// <summary>
       /// Сторона сегмента.
       /// </summary>
        public FrameSide Side { get => _side; set => _side = value; }




        /// <summary>
        /// This stays null until assigned. The list is declared as the base type, so it can hold
        /// both left and right nodes.
        /// </summary>
        private System.Collections.Generic.List<TopProfileNode> _nodes;
        /// Узлы профиля, выступающие "отсечками" для построения сегментов конструкций контура рамного
        /// щита.
        public System.Collections.Generic.List<TopProfileNode> Nodes { get => _nodes; set => _nodes = value; }

  
       
        private int _number;
        /// <summary>
        /// Номер сегмента.
        /// </summary>
        public int Number { get => _number; set => _number = value; }
    }
}
