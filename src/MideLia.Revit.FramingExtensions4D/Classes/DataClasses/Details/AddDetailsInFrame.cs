using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.VerticalHoles;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Details
{
    public static class AddDetailsInFrame
    {
        /// <summary>
        /// Gives the frame the settings of the details configuration: holes on plates, details on
        /// plates, details on studs and the additional details. The managers are created when the
        /// frame has none yet.
        /// </summary>
        public static void AssignDetailsConfiguration(TotalFrame frame, FrameDetailsConfiguration configuration)
        {
            (frame.VerticalHoleManager = frame.VerticalHoleManager ?? new VerticalHolesManager()).VertHoleSettings = configuration.HolesOnPlates;
            (frame.DetailsOnHorizontalManager = frame.DetailsOnHorizontalManager ?? new VerticalHolesManager()).VertHoleSettings = configuration.DetailsOnPlates;
            (frame.DetailsOnStudsJoistsManager = frame.DetailsOnStudsJoistsManager ?? new VerticalHolesManager()).VertHoleSettings = configuration.DetailsOnStud;
            (frame.AdditionalDetailsManager = frame.AdditionalDetailsManager ?? new AdditionalDetailsManager()).Settings = configuration.AdditionalDetails;
        }
    }
}
