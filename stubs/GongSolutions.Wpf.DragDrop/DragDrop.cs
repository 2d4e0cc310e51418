// Stand-in for GongSolutions.Wpf.DragDrop.DragDrop (attached drag source / drop target properties) of the GongSolutions.Wpf.DragDrop library.
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace GongSolutions.Wpf.DragDrop
{
    /// <summary>
    /// Attached properties that make an items control a drag source and a drop target. An item
    /// dragged from a source and dropped on a target is moved in (or, from another control,
    /// added to) the target's ItemsSource at the drop position, when that source is a list that
    /// can change.
    /// </summary>
    public static class DragDrop
    {
        private const string DataFormat = "GongSolutions.Wpf.DragDrop";

        public static readonly DependencyProperty IsDragSourceProperty = DependencyProperty.RegisterAttached(
            "IsDragSource", typeof(bool), typeof(DragDrop), new UIPropertyMetadata(false, OnIsDragSourceChanged));

        public static readonly DependencyProperty IsDropTargetProperty = DependencyProperty.RegisterAttached(
            "IsDropTarget", typeof(bool), typeof(DragDrop), new UIPropertyMetadata(false, OnIsDropTargetChanged));

        private static Point? _dragStart;
        private static object _draggedItem;
        private static ItemsControl _dragSource;

        public static void SetIsDragSource(UIElement target, bool value)
        {
            target.SetValue(IsDragSourceProperty, value);
        }

        public static void SetIsDropTarget(UIElement target, bool value)
        {
            target.SetValue(IsDropTargetProperty, value);
        }

        private static void OnIsDragSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = d as UIElement;
            if (element == null)
            {
                return;
            }
            if ((bool)e.NewValue)
            {
                element.PreviewMouseLeftButtonDown += OnDragSourceMouseDown;
                element.PreviewMouseMove += OnDragSourceMouseMove;
                element.PreviewMouseLeftButtonUp += OnDragSourceMouseUp;
            }
            else
            {
                element.PreviewMouseLeftButtonDown -= OnDragSourceMouseDown;
                element.PreviewMouseMove -= OnDragSourceMouseMove;
                element.PreviewMouseLeftButtonUp -= OnDragSourceMouseUp;
            }
        }

        private static void OnIsDropTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = d as UIElement;
            if (element == null)
            {
                return;
            }
            element.AllowDrop = (bool)e.NewValue;
            if ((bool)e.NewValue)
            {
                element.PreviewDragOver += OnDropTargetDragOver;
                element.PreviewDrop += OnDropTargetDrop;
            }
            else
            {
                element.PreviewDragOver -= OnDropTargetDragOver;
                element.PreviewDrop -= OnDropTargetDrop;
            }
        }

        /// <summary>
        /// This stub records and drags only the one item under the mouse, while the library's
        /// default drag handler drags all selected items of the source control.
        /// </summary>
        private static void OnDragSourceMouseDown(object sender, MouseButtonEventArgs e)
        {
            var control = sender as ItemsControl;
            var container = ContainerAt(control, e.OriginalSource as DependencyObject);
            if (control == null || container == null)
            {
                _dragStart = null;
                return;
            }
            _dragSource = control;
            _draggedItem = control.ItemContainerGenerator.ItemFromContainer(container);
            _dragStart = e.GetPosition(control);
        }

        private static void OnDragSourceMouseMove(object sender, MouseEventArgs e)
        {
            if (_dragStart == null || _dragSource != sender || e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }
            var position = e.GetPosition(_dragSource);
            if (Math.Abs(position.X - _dragStart.Value.X) < SystemParameters.MinimumHorizontalDragDistance
                && Math.Abs(position.Y - _dragStart.Value.Y) < SystemParameters.MinimumVerticalDragDistance)
            {
                return;
            }
            _dragStart = null;
            var data = new DataObject(DataFormat, new DraggedItem(_dragSource, _draggedItem));
            System.Windows.DragDrop.DoDragDrop(_dragSource, data, DragDropEffects.Move);
        }

        private static void OnDragSourceMouseUp(object sender, MouseButtonEventArgs e)
        {
            _dragStart = null;
        }

        /// <summary>
        /// This stub draws no adorner to show where the item will land, while the library draws an
        /// insertion marker over the target during the drag.
        /// </summary>
        private static void OnDropTargetDragOver(object sender, DragEventArgs e)
        {
            var list = (sender as ItemsControl)?.ItemsSource as IList;
            e.Effects = e.Data.GetDataPresent(DataFormat) && list != null && !list.IsFixedSize && !list.IsReadOnly
                ? DragDropEffects.Move
                : DragDropEffects.None;
            e.Handled = true;
        }

        private static void OnDropTargetDrop(object sender, DragEventArgs e)
        {
            var target = sender as ItemsControl;
            var list = target?.ItemsSource as IList;
            var dragged = e.Data.GetData(DataFormat) as DraggedItem;
            if (list == null || dragged == null || list.IsFixedSize || list.IsReadOnly)
            {
                return;
            }
            var container = ContainerAt(target, target.InputHitTest(e.GetPosition(target)) as DependencyObject);
            var index = container != null
                ? target.ItemContainerGenerator.IndexFromContainer(container)
                : list.Count;
            if (container != null && e.GetPosition(container).Y > container.RenderSize.Height / 2)
            {
                index++;
            }

            var sourceList = dragged.Source.ItemsSource as IList;
            if (sourceList != null && !sourceList.IsFixedSize && !sourceList.IsReadOnly)
            {
                var oldIndex = sourceList.IndexOf(dragged.Item);
                if (oldIndex >= 0)
                {
                    sourceList.RemoveAt(oldIndex);
                    if (sourceList == list && oldIndex < index)
                    {
                        index--;
                    }
                }
            }
            index = Math.Max(0, Math.Min(index, list.Count));
            list.Insert(index, dragged.Item);
            e.Effects = DragDropEffects.Move;
            e.Handled = true;
        }

        private static FrameworkElement ContainerAt(ItemsControl control, DependencyObject hit)
        {
            if (control == null)
            {
                return null;
            }
            while (hit != null && hit != control)
            {
                var element = hit as FrameworkElement;
                if (element != null && control.ItemContainerGenerator.IndexFromContainer(element) >= 0)
                {
                    return element;
                }
                hit = hit is Visual || hit is System.Windows.Media.Media3D.Visual3D
                    ? VisualTreeHelper.GetParent(hit)
                    : LogicalTreeHelper.GetParent(hit);
            }
            return null;
        }

        private sealed class DraggedItem
        {
            public DraggedItem(ItemsControl source, object item)
            {
                Source = source;
                Item = item;
            }

            public ItemsControl Source { get; }

            public object Item { get; }
        }
    }
}
