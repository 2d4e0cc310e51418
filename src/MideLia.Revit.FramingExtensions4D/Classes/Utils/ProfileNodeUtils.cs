/*
 * Orders profile nodes from left to right: left nodes keep their list order, followed by right
 * nodes in reverse list order, and nodes of neither kind are dropped. Example: [L1, R1, L2, R2]
 * becomes [L1, L2, R2, R1].
 */
using System.Collections.Generic;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;

namespace MideLia.Revit.FramingExtensions4D.Classes.Utils
{
    public static class ProfileNodeUtils
    {
        public static List<BottomProfileNode> SortFromLeftToRight(this List<BottomProfileNode> topProfileNodes)
        {
            var sorted = new List<BottomProfileNode>();

            topProfileNodes.FindAll(x => x is BottomLeftProfileNode).ForEach(y => sorted.Add(y));
            for (int i = topProfileNodes.Count - 1; i >= 0; i--)
            {
                if (topProfileNodes[i] is BottomRightProfileNode)
                {
                    sorted.Add(topProfileNodes[i]);
                }
            }
            return sorted;
        }

        /// <summary>
        /// Same rule for top nodes, using TopLeftProfileNode and TopRightProfileNode.
        /// </summary>
        public static List<TopProfileNode> SortFromLeftToRight(this List<TopProfileNode> topProfileNodes)
        {
            var sorted = new List<TopProfileNode>();

            topProfileNodes.FindAll(x => x is TopLeftProfileNode).ForEach(y => sorted.Add(y));
            for (int i = topProfileNodes.Count - 1; i >= 0; i--)
            {
                if (topProfileNodes[i] is TopRightProfileNode)
                {
                    sorted.Add(topProfileNodes[i]);
                }
            }
            return sorted;
        }
    }
}
