using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MideLia.ElementExtentions;
using MideLia.Revit.Extentions.UValue;
using MideLia.Utilities.AppDomainUtils;
using Form = System.Windows.Forms.Form;

namespace MideLia.Revit.Extentions.Common.Forms
{
    /// <summary>
    /// The window that edits parameters of many elements at once: one row per element (its
    /// document and name) and one column per parameter the controller offers. OK writes the
    /// changed cells to the elements, one transaction per document, and keeps the column order;
    /// the window size is kept in the settings file.
    /// </summary>
    public class ModifyForm : Form
    {
        private const string DocumentColumn = "colDocument";
        private const string NameColumn = "colName";

        private readonly string _settingsFileName;
        private readonly DataGridView _grid = new DataGridView();
        private readonly Button _exportToExcelButton = new Button();
        private readonly List<ElementInfoCS> _rows = new List<ElementInfoCS>();

        public ModifyForm(UIApplication uiApp, List<Document> documents, List<ElementInfoCS> elements,
            HashSet<ElementInfoCS> selectedElements, string settingsFileName)
        {
            _settingsFileName = settingsFileName;
            Text = "Modify";
            StartPosition = FormStartPosition.CenterScreen;
            // The settings file holds width and height; when it yields no two-item array, the
            // window opens at 900 by 600.
            var size = ApplicationData.DeserializeXml(typeof(int[]), _settingsFileName, true) as int[];
            Size = size != null && size.Length == 2 ? new Size(size[0], size[1]) : new Size(900, 600);

            _grid.Dock = DockStyle.Fill;
            _grid.AllowUserToAddRows = false;
            _grid.AllowUserToDeleteRows = false;
            // Users can drag columns into a new order; ShowDialog saves that order on OK.
            _grid.AllowUserToOrderColumns = true;

            // Right-to-left flow puts the first button added at the right edge: Cancel, then OK,
            // then the export button.
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            _exportToExcelButton.Text = "Export to Excel";
            _exportToExcelButton.AutoSize = true;
            // Despite its label, this button writes a semicolon-separated CSV file.
            _exportToExcelButton.Click += (sender, e) => ExportToCsv();
            buttons.Controls.AddRange(new Control[] { cancel, ok, _exportToExcelButton });
            // Enter presses OK and Esc presses Cancel; their DialogResult values close the modal
            // window with that result.
            AcceptButton = ok;
            CancelButton = cancel;

            Controls.Add(_grid);
            Controls.Add(buttons);
            // The size is saved on every close, OK or Cancel, so the next window opens at the last
            // size.
            FormClosed += (sender, e) => ApplicationData.SerializeXml(new[] { Width, Height }, _settingsFileName);
        }

        public void HideExportoExcelButton()
        {
            _exportToExcelButton.Visible = false;
        }

        /// <summary>
        /// Lists the elements (the selected ones selected), shows the window and, on OK, writes the
        /// changed values. With allowEdit false the grid is read-only.
        /// </summary>
        public DialogResult ShowDialog(UIApplication uiApp, List<Document> documents, List<ElementInfoCS> elements,
            HashSet<ElementInfoCS> selectedElements, UValueElementInfoControlerTruss controler, BuiltInCategory category, bool allowEdit)
        {
            // Example: OST_StructuralFraming gives "Modify StructuralFraming". This title also
            // names the transactions and the default CSV file.
            Text = "Modify " + category.ToString().Replace("OST_", "");
            var columns = controler.GetColumns(elements);
            FillGrid(elements, selectedElements, columns, allowEdit);

            var result = ShowDialog();
            // On Cancel, or when the grid was read-only, nothing is written and the column order
            // is not saved.
            if (result == DialogResult.OK && allowEdit)
            {
                WriteChanges(controler);
                // The saved order is the one the user sees (DisplayIndex), not the order columns
                // were added in; Document and Name are left out, since FillGrid always adds them
                // first.
                controler.SaveColumns(_grid.Columns.Cast<DataGridViewColumn>()
                    .Where(x => x.Name != DocumentColumn && x.Name != NameColumn)
                    .OrderBy(x => x.DisplayIndex)
                    .Select(x => x.Name)
                    .ToList());
            }
            return result;
        }

        private void FillGrid(List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements, List<string> columns, bool allowEdit)
        {
            // _rows and the grid rows are refilled together in the same order, because
            // WriteChanges takes _rows[i] as the element of grid row i.
            _rows.Clear();
            _grid.Rows.Clear();
            _grid.Columns.Clear();
            _grid.Columns.Add(DocumentColumn, "Document");
            _grid.Columns.Add(NameColumn, "Name");
            _grid.Columns[DocumentColumn].ReadOnly = true;
            _grid.Columns[NameColumn].ReadOnly = true;
            foreach (var column in columns)
            {
                _grid.Columns.Add(column, column);
                _grid.Columns[column].ReadOnly = !allowEdit;
            }
            foreach (var info in elements)
            {
                var values = new List<object> { info.Element.Document.Title, info.Name };
                // A column for which the element has no value shows an empty cell.
                values.AddRange(columns.Select(x => info.Values.TryGetValue(x, out var value) ? value : null));
                var index = _grid.Rows.Add(values.ToArray());
                // Selection is matched through the HashSet's equality for ElementInfoCS, not by
                // position.
                _grid.Rows[index].Selected = selectedElements.Contains(info);
                _rows.Add(info);
            }
        }

        /// <summary>
        /// Cells whose text differs from the element's value are written, one transaction per
        /// document; values that don't take are left as they were.
        /// </summary>
        private void WriteChanges(UValueElementInfoControlerTruss controler)
        {
            var changes = new List<Tuple<ElementInfoCS, string, string>>();
            for (var i = 0; i < _rows.Count; i++)
            {
                foreach (DataGridViewColumn column in _grid.Columns)
                {
                    if (column.Name == DocumentColumn || column.Name == NameColumn)
                    {
                        continue;
                    }
                    // Only string cell values are compared; a cell holding null or any other type
                    // is never written.
                    var text = _grid.Rows[i].Cells[column.Index].Value as string;
                    // When the element has no value for this column, old stays null, so any text
                    // in that cell counts as a change.
                    _rows[i].Values.TryGetValue(column.Name, out var old);
                    if (text != null && text != old)
                    {
                        changes.Add(Tuple.Create(_rows[i], column.Name, text));
                    }
                }
            }
            // A Revit transaction belongs to a single document, so changes are grouped by document
            // and each group is committed on its own.
            foreach (var group in changes.GroupBy(x => x.Item1.Element.Document))
            {
                // If SetValue throws, disposing the started transaction rolls back that document's
                // group; groups already committed stay committed.
                using (var transaction = new Autodesk.Revit.DB.Transaction(group.Key, Text))
                {
                    transaction.Start();
                    foreach (var change in group)
                    {
                        controler.SetValue(change.Item1, change.Item2, change.Item3);
                    }
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Writes the grid as it is shown (columns in their order) to a CSV file the user picks.
        /// </summary>
        private void ExportToCsv()
        {
            using (var dialog = new SaveFileDialog { Filter = "CSV (*.csv)|*.csv", FileName = Text + ".csv" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                // Columns are taken in display order, so the file matches what the user sees.
                var columns = _grid.Columns.Cast<DataGridViewColumn>().OrderBy(x => x.DisplayIndex).ToList();
                var csv = new StringBuilder();
                csv.AppendLine(string.Join(";", columns.Select(x => Quote(x.HeaderText))));
                foreach (DataGridViewRow row in _grid.Rows)
                {
                    csv.AppendLine(string.Join(";", columns.Select(x => Quote(Convert.ToString(row.Cells[x.Index].Value)))));
                }
                // Encoding.UTF8 writes a byte order mark before the text.
                File.WriteAllText(dialog.FileName, csv.ToString(), Encoding.UTF8);
            }
        }

        private static string Quote(string text)
        {
            // Every field is quoted and inner quotes are doubled, so a semicolon or quote inside a
            // value stays in one field. Example: a"b becomes "a""b".
            return "\"" + (text ?? string.Empty).Replace("\"", "\"\"") + "\"";
        }
    }
}
