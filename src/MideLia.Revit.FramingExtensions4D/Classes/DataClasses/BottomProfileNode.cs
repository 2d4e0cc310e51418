using System;
using System.Xml.Serialization;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// Node of the bottom plate profile, where two bottom segments meet.
    /// </summary>
    [XmlInclude(typeof(BottomLeftProfileNode))]
    [XmlInclude(typeof(BottomRightProfileNode))]
    public class BottomProfileNode : Profile.ProfileNode
    {
        public BottomProfileNode()
        {
        }

        /// <summary>
        /// Marks a node dropped from the profile (e.g. one of two nodes on one vertical line).
        /// </summary>
        public bool Deleted { get; set; }
    }

    /// <summary>
    /// Node of the left run of the bottom profile.
    /// </summary>
    public class BottomLeftProfileNode : BottomProfileNode
    {
        public BottomLeftProfileNode()
        {
        }

        public BottomLeftProfileNode(double dl, int number)
        {
            DL = dl;
            Number = number;
            UID = Guid.NewGuid().ToString();
        }

        public double DL { get => DLR; set => DLR = value; }
    }

    /// <summary>
    /// Node of the right run of the bottom profile.
    /// </summary>
    public class BottomRightProfileNode : BottomProfileNode
    {
        public BottomRightProfileNode()
        {
        }

        public BottomRightProfileNode(double dr, int number)
        {
            DR = dr;
            Number = number;
            UID = Guid.NewGuid().ToString();
        }

        public double DR { get => DLR; set => DLR = value; }
    }
}
