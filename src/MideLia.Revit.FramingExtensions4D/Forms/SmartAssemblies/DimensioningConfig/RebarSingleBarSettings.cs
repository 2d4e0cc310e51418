namespace MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig
{
    /// <summary>
    /// Rebar dimensions of a single bar; a straight bar outside the host faces may also be
    /// dimensioned.
    /// </summary>
    public class RebarSingleBarSettings : RebarDimensionSettings
    {
        private bool _putDimensionOnStraigthBarOutsideHostFaces;

        public bool PutDimensionOnStraigthBarOutsideHostFaces
        {
            get { return _putDimensionOnStraigthBarOutsideHostFaces; }
            set { Set(ref _putDimensionOnStraigthBarOutsideHostFaces, value); }
        }
    }
}
