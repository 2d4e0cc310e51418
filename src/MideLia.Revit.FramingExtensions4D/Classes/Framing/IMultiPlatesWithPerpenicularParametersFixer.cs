/*
 * Contract for adjusting parameters across left and right profile segment lists and their nodes,
 * generic over segment and node subtypes.
 */
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using System.Collections.Generic;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing
{
	public interface IMultiPlatesWithPerpenicularParametersFixer
	{
		void FixParameters<T, R>(
			List<T> leftSegments,
			List<T> rightSegments,
			List<R> nodes)
			where T : ProfileSegment
			where R : ProfileNode;
	}
}
