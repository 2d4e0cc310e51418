/*
 * Carries two integer row counts, one counted from the bottom and one from the top, through plain
 * pass-through properties; the copy constructor fills a new instance from an existing one through
 * a reflection-based clone helper.
 */
using MideLia.ElementUtils.ReflectionUtils;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

public class BuildInPlaceRows
{
    public BuildInPlaceRows()
    {
    }

    public BuildInPlaceRows(BuildInPlaceRows fromObject)
    {
        ReflectionUtils.CloneObject(this, fromObject);
    }

    private int _numberOfRowsFromBottom;
    private int _numberOfRowsFromTop;
    private bool _addLastRow = true;


    public int NumberOfRowsFromBottom
    {
        get { return _numberOfRowsFromBottom; }
        set
        {
            _numberOfRowsFromBottom = value;
        }
    }


    public int NumberOfRowsFromTop
    {
        get { return _numberOfRowsFromTop; }
        set
        {
            _numberOfRowsFromTop = value;
        }
    }
}
