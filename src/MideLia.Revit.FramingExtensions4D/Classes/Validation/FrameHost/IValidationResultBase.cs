/*
 * Common shape of a validation result row with change notification, holding an element, a message
 * and a category.
 */
using CsvHelper.Configuration.Attributes;

using Autodesk.Revit.DB;
using System.ComponentModel;

namespace MideLia.Revit.FramingExtensions4D.Classes.Validation.FrameHost
{
  public interface IValidationResultBase:  INotifyPropertyChanged
  {

    /// <summary>
    /// Ignore keeps the Element out of the CsvHelper mapping, and the Hidden designer visibility
    /// keeps it from being serialized.
    /// </summary>
    [Ignore]
    [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
    Element Element { get; set; }
    string Message          { get; set; }
    string Category         { get; set; }


    string ElementName { get; }


	  string ElementId { get; }

    bool IsSelectedInUI { get; set; }

  }
}
