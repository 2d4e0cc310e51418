/*
 * Returns a side width taken from the connection block of a joined opening position.
 */
using System.Linq;
using MideLia.GeometryAnalyzer.JoiningUtils;

using MideLia.Revit.FramingExtensions4D.Classes.Joins;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening
{
    public class DoubleWindowDoorPositionTrimmerJoin
    {
        /// <summary>
        /// Must be set before GetFirstItemSideWidth is called; a null block makes that method
        /// return null through its catch.
        /// </summary>
        public CustomConnectionBase Block { get; set; }

        public DoubleWindowDoorPositionTrimmerJoin()
        {

        }

        /// <summary>
        /// Looks first for a definition item on the right side of the joined bottom trimmer with a
        /// count above zero. Only if none exists does it look for one on the left side. The first
        /// match's width for the given layer width is returned, and no match or any exception gives
        /// null.
        /// </summary>
        public double? GetFirstItemSideWidth(Document doc, double currentLayerWidth)
        {
            try
            {
                var firstLeftItem = Block.Definition.Items.FirstOrDefault(x => x.JoinItemDefinition.Position.IsJoinedBottomTrimmerRightSide() && x.JoinItemDefinition.Count > 0);
                if (firstLeftItem != null)
                {
                    return firstLeftItem.GetItemSideWidth(doc, currentLayerWidth);
                }

                var firstRightItem = Block.Definition.Items.FirstOrDefault(x => x.JoinItemDefinition.Position.IsJoinedBottomTrimmerLeftSide() && x.JoinItemDefinition.Count > 0);
                if (firstRightItem != null)
                {
                    return firstRightItem.GetItemSideWidth(doc, currentLayerWidth);
                }
            }
            catch
            {
            }

            return null;
        }
    }
}
