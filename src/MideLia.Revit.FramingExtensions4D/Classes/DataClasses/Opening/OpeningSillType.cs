using System.ComponentModel;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
	/// <summary>
	/// Values are not contiguous: 3 to 6 are unused, so stored or compared numbers must keep these
	/// exact values. The Description text is the label matched in Revit.
	/// </summary>
	public enum OpeningSillType
	{
		/// <summary>
		/// Labeled in revit as '1H0V' literally 
		/// </summary>
		[Description("1H0V")]
		S1Y0X = 0,

		/// <summary>
		/// Labeled in revit as '2H0V' literally 
		/// </summary>
		[Description("2H0V")]
		S2Y0X = 1,

		/// <summary>
		/// Labeled in revit as '3H0V' literally 
		/// </summary>
		[Description("3H0V")]
		S3Y0X = 2,

		/// <summary>
		/// Labeled in revit as '0H0V'
		/// </summary>
		[Description("0H0V")]
		S0Y0X = 7,

		/// <summary>
		/// Labeled in revit as '0H1VI'
		/// </summary>
		[Description("0H1VI")]
		S0Y1XL0Y3Z = 8,

		/// <summary>
		/// Labeled in revit as '0H1VE'
		/// </summary>
		[Description("0H1VE")]
		S0Y1XR0Y3Z = 9,

		/// <summary>
		/// Labeled in revit as '-- Custom Sill Type --'
		/// </summary>
		[Description("-- Custom Sill Type --")]
		CustomSillType = 10,

	}
}
