/*
 * A whole-number box built in code: a TextBox beside two repeat buttons, all feeding one Value
 * dependency property. Typed text reaches Value only on lost focus, on Enter or just before a
 * step, so Value lags the text while the user types. Every set of Value is coerced into
 * Minimum..Maximum, and so is the current Value whenever either bound changes. Each change of
 * Value rewrites the text in the current culture.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Ac.WpfControls
{
    /// <summary>
    /// A whole-number box with up and down buttons (and the arrow keys). The value stays between
    /// Minimum and Maximum; text that is not a number is replaced by the value.
    /// </summary>
    public class IntegerUpDown : UserControl
    {
        /// <summary>
        /// Binds two-way by default, so a binding gets the user's changes back. Coercion runs
        /// before OnValueChanged, so the text only ever shows a clamped value.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            nameof(Value), typeof(int), typeof(IntegerUpDown),
            new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged, CoerceValue));

        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
            nameof(Minimum), typeof(int), typeof(IntegerUpDown), new PropertyMetadata(int.MinValue, OnRangeChanged));

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(
            nameof(Maximum), typeof(int), typeof(IntegerUpDown), new PropertyMetadata(int.MaxValue, OnRangeChanged));

        public static readonly DependencyProperty IncrementProperty = DependencyProperty.Register(
            nameof(Increment), typeof(int), typeof(IntegerUpDown), new PropertyMetadata(1));

        private readonly TextBox _text;

        public IntegerUpDown()
        {
            // "0" matches Value's default of 0. OnValueChanged does not fire for a default, so the
            // text has to start in step with it.
            _text = new TextBox { Text = "0", VerticalContentAlignment = VerticalAlignment.Center };
            _text.LostFocus += (s, e) => TakeText();
            _text.PreviewKeyDown += OnTextKeyDown;

            var up = new RepeatButton { Content = "▲", FontSize = 7, Padding = new Thickness(2, 0, 2, 0) };
            var down = new RepeatButton { Content = "▼", FontSize = 7, Padding = new Thickness(2, 0, 2, 0) };
            // A RepeatButton keeps raising Click while held, so holding a button steps again and
            // again.
            up.Click += (s, e) => Step(1);
            down.Click += (s, e) => Step(-1);

            var buttons = new Grid();
            buttons.RowDefinitions.Add(new RowDefinition());
            buttons.RowDefinitions.Add(new RowDefinition());
            Grid.SetRow(down, 1);
            buttons.Children.Add(up);
            buttons.Children.Add(down);

            var layout = new Grid();
            layout.ColumnDefinitions.Add(new ColumnDefinition());
            layout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            Grid.SetColumn(buttons, 1);
            layout.Children.Add(_text);
            layout.Children.Add(buttons);
            Content = layout;
        }

        public int Value
        {
            get { return (int)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public int Minimum
        {
            get { return (int)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public int Maximum
        {
            get { return (int)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public int Increment
        {
            get { return (int)GetValue(IncrementProperty); }
            set { SetValue(IncrementProperty, value); }
        }

        private void Step(int direction)
        {
            // Taking the text first makes a step start from what was typed: text "7" with Value 3
            // and Increment 1 gives 8.
            TakeText();
            // The sum is worked out in long so it cannot wrap: Value int.MaxValue plus 1 gives
            // 2147483648, which is clamped back to int.MaxValue before coercion applies Maximum.
            long next = (long)Value + (long)direction * Increment;
            Value = (int)Math.Max(int.MinValue, Math.Min(int.MaxValue, next));
        }

        private void TakeText()
        {
            int typed;
            if (int.TryParse(_text.Text, NumberStyles.Integer, CultureInfo.CurrentCulture, out typed))
            {
                Value = typed;
            }
            // Needed even after a good parse. With Maximum 100 and Value already 100, typing "500"
            // is coerced to 100 and Value does not change, so OnValueChanged does not fire and
            // only this line resets the text.
            _text.Text = Value.ToString(CultureInfo.CurrentCulture);
        }

        private void OnTextKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Up)
            {
                Step(1);
                // Marking the key handled keeps the TextBox from also acting on it.
                e.Handled = true;
            }
            else if (e.Key == Key.Down)
            {
                Step(-1);
                e.Handled = true;
            }
            else if (e.Key == Key.Enter)
            {
                // Enter is not marked handled, so the key still goes on to the TextBox and its
                // parents.
                TakeText();
            }
        }

        private static object CoerceValue(DependencyObject d, object value)
        {
            var control = (IntegerUpDown)d;
            var v = (int)value;
            // When Minimum exceeds Maximum, Minimum wins: with Minimum 10, Maximum 5 and value 7,
            // the result is 10.
            return Math.Max(control.Minimum, Math.Min(control.Maximum, v));
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (IntegerUpDown)d;
            control._text.Text = ((int)e.NewValue).ToString(CultureInfo.CurrentCulture);
        }

        private static void OnRangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Coercion starts again from the value last set, not the clamped one. With Maximum 20,
            // setting Value to 50 shows 20, and raising Maximum to 100 then gives 50.
            d.CoerceValue(ValueProperty);
        }
    }
}
