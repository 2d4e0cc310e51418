namespace MideLia.ElementExtentions.StorageClasses.CNC.DataClasses
{
    /// <summary>
    /// The machine (or machine family) a CNC export is made for. Each command of the CNC export
    /// sets one of these before it opens a configuration window or exports, and each keeps its
    /// own configurations. KapLines is the zero value.
    /// </summary>
    public enum CncType
    {
        /// <summary>Saw lines cutting single members (the default).</summary>
        KapLines,

        /// <summary>Framing saw of the Engel kind.</summary>
        FramingSawEngel,

        /// <summary>Framing saw of the Engel kind, members with profile cuts.</summary>
        FramingSawEngelProfile,

        /// <summary>Framing saw of the Hundegger kind.</summary>
        FramingSawHundegger,

        /// <summary>Frames with their details (frame elements, sheathing, nailing).</summary>
        FrameDetails,

        /// <summary>Columns.</summary>
        Column,

        /// <summary>A 3D module.</summary>
        Module3D,

        /// <summary>A group of 3D modules.</summary>
        ModulesGroup3D,

        /// <summary>CLT slabs.</summary>
        SlabCLT,

        /// <summary>CLT floors.</summary>
        FloorCLT,

        /// <summary>Saw for CLT panels.</summary>
        SAW_CLT,

        /// <summary>Saw for several CLT panels at once.</summary>
        SAW_MULTI_CLT,

        /// <summary>Saw for details.</summary>
        SAW_DETAIL
    }
}
