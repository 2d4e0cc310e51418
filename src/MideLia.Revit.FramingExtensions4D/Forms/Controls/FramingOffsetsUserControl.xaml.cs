/*
 * Code-behind for a WPF user control defined in XAML; the class only constructs it, and the alias
 * names a string-keyed dictionary of FramingOffset values OffsetDictionary.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using MideLia.Common;
using MideLia.Revit.FramingExtensions4D.Graphics;
using MideLia.Revit.FramingExtensions4D.Models;
using MideLia.Revit.Extentions.AutoCad;
using MideLia.Revit.Extentions.Snoop;
using MideLia.Revit.Extentions.WPFHelpers;
using Autodesk.Revit.UI;
using CommonControls.Converters;
using OffsetDictionary = System.Collections.Generic.Dictionary<string, MideLia.Revit.FramingExtensions4D.Models.FramingOffset>;

namespace MideLia.Revit.FramingExtensions4D.Forms.Controls
{
    /// <summary>
    /// Interaction logic for FramingOffsetsUserControl.xaml
    /// </summary>
    public partial class FramingOffsetsUserControl : UserControl
    {
        public FramingOffsetsUserControl()
        {
            // Loads the compiled XAML and assigns its named elements to this partial class's
            // fields, so any code that uses them must come after this call.
            InitializeComponent();
        }
    }
}
