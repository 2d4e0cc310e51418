using System.Linq;

using MideLia.Utilities.EnumUtils;
using MideLia.WorkshopDrawings;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
  /// <summary>
  /// Holds a cut sorter's included and excluded note positions; a position passes only if it
  /// matches an included flag and no excluded one.
  /// </summary>
  public class CutSorterConfigItem
  {
    private TextNote.PositionType _excludePositions;
    private TextNote.PositionType _includePositions;

    /// <summary>
    /// Initializes a new instance of the <see cref="CutSorterConfigItem"/> class.
    /// </summary>
    public CutSorterConfigItem()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CutSorterConfigItem"/> class.
    /// </summary>
    /// <param name="includePositions">The positions to include in the sort.</param>
    /// <param name="excludePositions">The positions to exclude from the sort.</param>
    public CutSorterConfigItem(TextNote.PositionType includePositions, TextNote.PositionType excludePositions)
    {
      _includePositions = includePositions;
      _excludePositions = excludePositions;
    }

    /// <summary>
    /// Gets the positions to exclude from the sort.
    /// </summary>
    public TextNote.PositionType ExcludePositions
    {
      get { return _excludePositions; }
      set { _excludePositions = value; }
    }

    /// <summary>
    /// Gets the positions to include in the sort.
    /// </summary>
    public TextNote.PositionType IncludePositions
    {
      get { return _includePositions; }
      set { _includePositions = value; }
    }

    public bool Allow(TextNote.PositionType position)
    {
      try
      {
        // Any on no included flags is false, so nothing is allowed; All on no excluded flags is
        // true, so nothing is rejected.
        if (IncludePositions.GetIndividualFlags().Any(x => position.Has(x))
            && ExcludePositions.GetIndividualFlags().All(x => !position.Has(x))) return true;
      }
      catch
      {
        // ignore
      }

      // Reached on a failed match or any exception from the flag helpers; both reject the
      // position.
      return false;
    }
  }
}
