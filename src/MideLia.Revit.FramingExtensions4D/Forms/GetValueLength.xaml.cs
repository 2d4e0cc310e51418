/*
 * Holds a length value and a Revit document for its own XAML bindings, since the window is its own
 * DataContext, and closes with DialogResult true on OK or false on Cancel.
 */
using System.Windows;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Forms
{
	public partial class GetValueLength : Window
	{
		private double _apiLengthValue;
		private Document _doc;

		public GetValueLength()
		{
			InitializeComponent();
			DataContext = this;
		}

		public double ApiLengthValue
		{
			get { return _apiLengthValue; }
			set { _apiLengthValue = value; }
		}

		public Document Doc
		{
			get { return _doc; }
			set { _doc = value; }
		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
			Close();
		}

		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
			Close();
		}
	}
}
