namespace MideLia.Revit.FramingExtensions4D.Forms.FramingMissingTypes
{
    /// <summary>
    /// One entry of the missing-types report: a type a framing configuration names that the open
    /// project lacks. FramingUid is the GUID of the configuration, TypeInfo (and TypeInfo2 for a
    /// second type of the same setting) the type information as stored in the configuration,
    /// Message the text shown, and LocationOnForm where on the configuration window the type is
    /// set ("tab -> setting").
    /// </summary>
    public class AssemblyErrorLogItemFraming
    {
        public string FramingUid { get; set; }

        public object TypeInfo { get; set; }

        public object TypeInfo2 { get; set; }

        public object TypeInfo3 { get; set; }

        public string Message { get; set; }

        public string LocationOnForm { get; set; }

        public override string ToString()
        {
            return string.IsNullOrEmpty(LocationOnForm) ? Message : LocationOnForm + ": " + Message;
        }
    }
}
