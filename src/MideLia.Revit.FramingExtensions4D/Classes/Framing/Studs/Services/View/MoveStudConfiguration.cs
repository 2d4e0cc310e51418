using System.Globalization;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Services.View
{
    /// <summary>
    /// How far the move-stud command shifts the picked studs along the frame's left-to-right
    /// direction. Get asks the user for the distance in the document's length unit; null when the
    /// dialog is dismissed.
    /// </summary>
    public class MoveStudConfiguration
    {
        /// <summary>The distance in internal units; negative moves the stud to the left.</summary>
        public double MoveDistance { get; set; }

        public static MoveStudConfiguration Get(UIDocument uiDoc)
        {
            var displayUnits = uiDoc.Document.GetUnits().GetFormatOptions(UnitType.UT_Length).DisplayUnits;
            using (var form = new Form { Text = "Move Stud", FormBorderStyle = FormBorderStyle.FixedDialog, Width = 260, Height = 130 })
            {
                var label = new Label { Text = "Distance (" + displayUnits + "):", Left = 10, Top = 12, Width = 220 };
                var distance = new TextBox { Left = 10, Top = 34, Width = 220, Text = "0" };
                var ok = new Button { Text = "OK", Left = 74, Top = 62, DialogResult = DialogResult.OK };
                var cancel = new Button { Text = "Cancel", Left = 155, Top = 62, DialogResult = DialogResult.Cancel };
                form.Controls.AddRange(new Control[] { label, distance, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                if (form.ShowDialog() != DialogResult.OK
                    || !double.TryParse(distance.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out double value))
                {
                    return null;
                }
                return new MoveStudConfiguration { MoveDistance = UnitUtils.ConvertToInternalUnits(value, displayUnits) };
            }
        }
    }
}
