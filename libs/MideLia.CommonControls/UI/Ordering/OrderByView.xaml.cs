using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace MideLia.CommonControls.UI.Ordering
{
    /// <summary>
    /// Sets an order: the items of ItemsSource in a list, with Up and Down buttons that move the
    /// selected item in that list (when it can change). The first item comes first.
    /// </summary>
    public partial class OrderByView : UserControl
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            nameof(ItemsSource), typeof(IList), typeof(OrderByView), new PropertyMetadata(null));

        public static readonly DependencyProperty DisplayMemberPathProperty = DependencyProperty.Register(
            nameof(DisplayMemberPath), typeof(string), typeof(OrderByView), new PropertyMetadata(string.Empty));

        public OrderByView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The items in their order.
        /// </summary>
        public IList ItemsSource
        {
            get { return (IList)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// The property of an item the list shows.
        /// </summary>
        public string DisplayMemberPath
        {
            get { return (string)GetValue(DisplayMemberPathProperty); }
            set { SetValue(DisplayMemberPathProperty, value); }
        }

        private void ButtonUp_Click(object sender, RoutedEventArgs e)
        {
            Move(-1);
        }

        private void ButtonDown_Click(object sender, RoutedEventArgs e)
        {
            Move(1);
        }

        private void Move(int step)
        {
            var items = ItemsSource;
            var index = listItems.SelectedIndex;
            if (items == null || items.IsReadOnly || items.IsFixedSize || index < 0)
            {
                return;
            }
            var newIndex = index + step;
            if (newIndex < 0 || newIndex >= items.Count)
            {
                return;
            }
            var item = items[index];
            items.RemoveAt(index);
            items.Insert(newIndex, item);
            listItems.SelectedIndex = newIndex;
        }
    }
}
