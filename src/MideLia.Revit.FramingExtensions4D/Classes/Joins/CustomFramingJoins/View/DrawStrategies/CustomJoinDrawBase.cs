using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;

namespace MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.DrawStrategies
{
    /// <summary>
    /// Draws the cross section of a custom join on the preview canvas: each item of the join as
    /// often as its count, sized by its type (width and depth, swapped when turned by 90 degrees),
    /// one after another along the join with the item spacing, and placed across the layer by its
    /// depth position. The kind of join decides the direction of the row and what is drawn around
    /// the items.
    /// </summary>
    public abstract class CustomJoinDrawBase
    {
        private const double Margin = 10;
        private const double DefaultCanvasSize = 200;

        protected static readonly Brush ItemFill = new SolidColorBrush(Color.FromRgb(222, 184, 135));
        protected static readonly Brush ItemStroke = Brushes.SaddleBrown;
        protected static readonly Brush ContextStroke = Brushes.Gray;

        protected readonly Canvas Canvas;

        protected CustomJoinDrawBase(Canvas canvas)
        {
            Canvas = canvas;
        }

        /// <summary>
        /// True when the items are stacked up the canvas (plies of a plate or header) instead of
        /// along it.
        /// </summary>
        protected virtual bool StackVertically => false;

        public void CustomJoinChanged(CustomJoinVm vm, CustomJoinTypeIdentity identity)
        {
            Canvas.Children.Clear();
            if (vm?.Items == null)
            {
                return;
            }
            List<BeamItemOnGrid> items = LayOut(vm.Items.Where(x => x != null).ToList());
            if (!items.Any())
            {
                return;
            }
            double along = items.Max(x => Along(x) + AlongSize(x));
            double across = items.Max(x => AcrossSize(x));
            double canvasWidth = Canvas.ActualWidth > 0 ? Canvas.ActualWidth : DefaultCanvasSize;
            double canvasHeight = Canvas.ActualHeight > 0 ? Canvas.ActualHeight : DefaultCanvasSize;
            double width = StackVertically ? across : along;
            double height = StackVertically ? along : across;
            double scale = Math.Min((canvasWidth - 2 * Margin) / Math.Max(width, 1e-9), (canvasHeight - 2 * Margin) / Math.Max(height, 1e-9));
            bool mirrored = identity != null && identity.DrawDirection == CustomJoinDrawDirection.RightToLeft;

            var bounds = new Rect(Margin, Margin, width * scale, height * scale);
            DrawContext(bounds, identity);
            foreach (BeamItemOnGrid item in items)
            {
                Rect r = StackVertically
                    ? new Rect(item.Spacing, along - item.GroupSpacing - AlongSize(item), AcrossSize(item) - item.Spacing, AlongSize(item))
                    : new Rect(item.GroupSpacing, item.Spacing, AlongSize(item), AcrossSize(item) - item.Spacing);
                double left = mirrored ? width - r.Right : r.Left;
                item.Poly = new Polygon
                {
                    Points = new PointCollection
                    {
                        new Point(Margin + left * scale, Margin + r.Top * scale),
                        new Point(Margin + (left + r.Width) * scale, Margin + r.Top * scale),
                        new Point(Margin + (left + r.Width) * scale, Margin + r.Bottom * scale),
                        new Point(Margin + left * scale, Margin + r.Bottom * scale)
                    },
                    Fill = ItemFill,
                    Stroke = ItemStroke,
                    StrokeThickness = 1
                };
                Canvas.Children.Add(item.Poly);
            }
        }

        /// <summary>
        /// What is drawn around the items (the members or walls the join meets), inside the bounds
        /// the items take.
        /// </summary>
        protected abstract void DrawContext(Rect bounds, CustomJoinTypeIdentity identity);

        protected void AddLine(double x1, double y1, double x2, double y2)
        {
            Canvas.Children.Add(new Line
            {
                X1 = x1, Y1 = y1, X2 = x2, Y2 = y2,
                Stroke = ContextStroke,
                StrokeThickness = 1,
                StrokeDashArray = new DoubleCollection { 4, 2 }
            });
        }

        /// <summary>
        /// One grid item per counted member: GroupSpacing holds its place along the row, Spacing its
        /// place across the layer (from the external face), both in model units.
        /// </summary>
        private List<BeamItemOnGrid> LayOut(List<ItemInJoinVm> items)
        {
            var result = new List<BeamItemOnGrid>();
            double cursor = 0;
            foreach (ItemInJoinVm item in items)
            {
                for (int i = 0; i < item.Count; i++)
                {
                    var grid = new BeamItemOnGrid
                    {
                        Rotate90 = item.Rotate90,
                        Rotate180 = item.Rotate180,
                        Width = item.TypeDefinition?.Width ?? 0,
                        Height = item.TypeDefinition?.Depth ?? 0,
                        Position = item.Position,
                        RotatedPosition = item.RotatedPosition,
                        AllignType = item.AllignType,
                        IndexInGroup = i,
                        TotalCountInGroup = item.Count
                    };
                    grid.GroupSpacing = cursor;
                    cursor += AlongSize(grid) + item.Spacing;
                    result.Add(grid);
                }
            }
            // The layer is as deep as the deepest item across it; the others stand at their face.
            double layerDepth = result.Select(x => AcrossSize(x)).DefaultIfEmpty(0).Max();
            result.ForEach(x => x.Spacing = AcrossOffset(x, layerDepth));
            return result;
        }

        private double AcrossOffset(BeamItemOnGrid item, double layerDepth)
        {
            double free = layerDepth - AcrossSize(item);
            if (item.RotatedPosition.IsAnywayInternal())
            {
                return free;
            }
            return item.RotatedPosition.IsAnywayExternal() ? 0 : free / 2;
        }

        private static double Along(BeamItemOnGrid item) => item.GroupSpacing;

        /// <summary>The item's extent along the row.</summary>
        private double AlongSize(BeamItemOnGrid item) => StackVertically ? item.GetHeigth() : item.GetWidth();

        /// <summary>The item's extent across the layer, from the external face (Spacing holds its offset once laid out).</summary>
        private double AcrossSize(BeamItemOnGrid item) => item.Spacing + (StackVertically ? item.GetWidth() : item.GetHeigth());
    }
}
