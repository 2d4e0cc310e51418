using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewInitiliazers;
using MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;

namespace MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views
{
    /// <summary>
    /// Dialog editing the selected configuration's line settings; the fields write straight to the
    /// configuration, Close ends the dialog.
    /// </summary>
    public class ConfigurationSettingsMainView : Window
    {
        public ConfigurationSettingsMainView(ConfigurationSettingsMainViewModel viewModel, IViewInitializer viewInitializer)
        {
            DataContext = viewModel;
            Title = "Smart Dimensions Settings";
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;

            var panel = new StackPanel { Margin = new Thickness(6) };
            panel.Children.Add(Field("First line offset (paper, ft)", nameof(ConfigurationSettingsMainViewModel.FirstLineOffset)));
            panel.Children.Add(Field("Line spacing (paper, ft)", nameof(ConfigurationSettingsMainViewModel.LineSpacing)));

            var notes = new CheckBox { Content = "Add corner text notes", Margin = new Thickness(3) };
            notes.SetBinding(CheckBox.IsCheckedProperty, new Binding(nameof(ConfigurationSettingsMainViewModel.AddCornerTextNotes)));
            panel.Children.Add(notes);

            var close = new Button { Content = "Close", IsCancel = true, IsDefault = true, MinWidth = 80, Margin = new Thickness(3), HorizontalAlignment = HorizontalAlignment.Right };
            close.Click += (s, e) => Close();
            panel.Children.Add(close);
            Content = panel;

            viewInitializer.InitializeView(this);
        }

        private static UIElement Field(string caption, string path)
        {
            var row = new DockPanel { Margin = new Thickness(3) };
            row.Children.Add(new Label { Content = caption, MinWidth = 180 });
            var box = new TextBox { MinWidth = 80 };
            box.SetBinding(TextBox.TextProperty, new Binding(path));
            row.Children.Add(box);
            return row;
        }
    }
}
