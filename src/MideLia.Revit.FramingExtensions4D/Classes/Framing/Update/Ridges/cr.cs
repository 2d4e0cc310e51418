namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges
{
    /// <summary>
    /// A profile node with the point of its ridge, for ordering and grouping nodes by their ridge
    /// height.
    /// </summary>
    public class cr<TNode, TPoint>
    {
        public cr(TNode node, TPoint point)
        {
            Node = node;
            Point = point;
        }

        public TNode Node { get; }

        public TPoint Point { get; }
    }
}
