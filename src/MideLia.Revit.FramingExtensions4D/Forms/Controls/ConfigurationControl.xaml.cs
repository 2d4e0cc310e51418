/*
 * Code-behind for a WPF user control whose layout lives entirely in its XAML; the class adds
 * nothing beyond a constructor that loads that markup.
 */
using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.UI;
using MideLia.Revit.FramingExtensions4D.Forms.ViewModels;
using MideLia.Revit.FramingExtensions4D.Models;
using MideLia.Common;
using System.Windows.Interop;
using MideLia.Revit.Extentions.WPFHelpers;
using MideLia.Revit.Extentions.AutoCad;

namespace MideLia.Revit.FramingExtensions4D.Forms.Controls
{
    /// <summary>
    /// Interaction logic for ConfigurationControl.xaml
    /// </summary>
    public partial class ConfiogurationControl : UserControl
    {
        
        public ConfiogurationControl()
        {
            // The generated InitializeComponent builds the XAML tree; until it runs, named
            // elements are null and the control shows nothing.
            InitializeComponent();
        }
    }
}
