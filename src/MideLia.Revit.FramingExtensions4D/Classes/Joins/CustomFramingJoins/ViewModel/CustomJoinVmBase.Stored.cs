namespace MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    /// <summary>
    /// The join setup as a stored XML configuration (CustomJoinVm and its repository): made without
    /// a connection or document, so it is not an instance configuration.
    /// </summary>
    public partial class CustomJoinVmBase
    {
        protected CustomJoinVmBase()
        {
            _isInstanceConfiguration = false;
            TAG = "CustomHeaderSill";
        }
    }
}
