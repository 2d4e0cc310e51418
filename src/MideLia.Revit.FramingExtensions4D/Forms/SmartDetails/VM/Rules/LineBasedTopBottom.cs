/*
 * Sets up one preset of a line-based rule and three subclasses that change only SelectedTabIndex,
 * from 0 to 3, under tree node 8. Each constructor runs after its base constructor, so its
 * assignments override the defaults set there. The subclass constructors then assign the same
 * fields a second time. All four presets keep the same RuleName and image, and place the X axis at
 * Bottom, rotated 90 degrees.
 */
using MideLia.Common;
using MideLia.Geometry;
using MideLia.Revit.Extentions;
using MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.BasedOn;
using MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules.Model.SubModel2D;
using MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.XmlDataProviders;
using Autodesk.Revit.DB;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using static MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    /// <summary>
    /// When the declared type is LineTopBottomBasedCopy, XmlSerializer handles only the derived
    /// types listed here. A derived type left off this list fails to serialize.
    /// </summary>
    [XmlInclude(typeof(LineTopBottomBasedCopy2))]
    [XmlInclude(typeof(LineTopBottomBasedCopy3))]
    [XmlInclude(typeof(LineTopBottomBasedCopy4))]
    public class LineTopBottomBasedCopy : LineBasedRule
    {
        public LineTopBottomBasedCopy()
        {
            // Node 8 with tab 0. The subclasses keep node 8 and use tabs 1, 2 and 3.
            SelectedTreeNodeIndex = 8;
            SelectedTabIndex = 0;
            // The subclasses also assign nameof(LineTopBottomBasedCopy), so all four presets share
            // this RuleName and differ only by tab index.
            RuleName = nameof(LineTopBottomBasedCopy);

            BaseImage = "LineBasedTopBotPerpFaces_Tab1_2D_X.png";

            // Bottom resolves through the static using of WorkShop.Location.
            XAxis.Location = Bottom;
            XAxis.IsRotated90Degrees = true;
        }
    }

    public class LineTopBottomBasedCopy2 : LineTopBottomBasedCopy
    {
        /// <summary>
        /// Runs after the LineTopBottomBasedCopy constructor. Of its assignments, only the one that
        /// sets SelectedTabIndex to 1 changes a value.
        /// </summary>
        public LineTopBottomBasedCopy2()
        {
            SelectedTreeNodeIndex = 8;
            SelectedTabIndex = 1;
            RuleName = nameof(LineTopBottomBasedCopy);

            BaseImage = "LineBasedTopBotPerpFaces_Tab1_2D_X.png";

            XAxis.Location = Bottom;
            XAxis.IsRotated90Degrees = true;
        }

    }

    public class LineTopBottomBasedCopy3 : LineTopBottomBasedCopy
    {
        public LineTopBottomBasedCopy3()
        {
            SelectedTreeNodeIndex = 8;
            SelectedTabIndex = 2;
            RuleName = nameof(LineTopBottomBasedCopy);

            BaseImage = "LineBasedTopBotPerpFaces_Tab1_2D_X.png";

            XAxis.Location = Bottom;
            XAxis.IsRotated90Degrees = true;
        }

    }

    public class LineTopBottomBasedCopy4 : LineTopBottomBasedCopy
    {
        public LineTopBottomBasedCopy4()
        {
            SelectedTreeNodeIndex = 8;
            SelectedTabIndex = 3;
            RuleName = nameof(LineTopBottomBasedCopy);

            BaseImage = "LineBasedTopBotPerpFaces_Tab1_2D_X.png";

            XAxis.Location = Bottom;
            XAxis.IsRotated90Degrees = true;
        }

    }
}
