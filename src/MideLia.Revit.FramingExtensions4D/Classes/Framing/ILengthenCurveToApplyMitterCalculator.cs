/*
 * Contract giving left and right offsets for a profile segment, used when lengthening curves for
 * miters.
 */
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing
{
	public interface ILengthenCurveToApplyMitterCalculator
	{
		double GetRightDlrOffset(ProfileSegment segment);
		double GetLeftDlrOffset(ProfileSegment segment);
	}
}
