using System;
using System.Collections.Generic;
using System.Linq;
using MideLia.ElementUtils.StorageClasses;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top
{
	/// <summary>
	/// Works out the line of a top cripple stud at a given place above an opening: from the
	/// header (or the header frame's members) straight up the frame to the top plate, ending
	/// topOffset below where the line leaves the host's profile.
	/// </summary>
	public class TopCrippleInsertLineProvider
	{
		private const double Tolerance = 1e-6;

		private readonly TotalFrame _frame;
		private readonly Document _doc;
		private readonly SharedSegmentAndHeader _openingHeader;
		private readonly OpeningOverlayManager _overlayManager;
		private readonly Classes.Intersect.IProfileIntersectionProvider _intersectManager;
		private readonly string _openingUid;
		private readonly FrameOpening _fOpening;
		private readonly double _topOffset;

		public TopCrippleInsertLineProvider(TotalFrame frame, Document doc, SharedSegmentAndHeader openingHeader,
			OpeningOverlayManager overlayManager, Classes.Intersect.IProfileIntersectionProvider intersectManager,
			string openingUid, FrameOpening fOpening, double topOffset)
		{
			_frame = frame;
			_doc = doc;
			_openingHeader = openingHeader;
			_overlayManager = overlayManager;
			_intersectManager = intersectManager;
			_openingUid = openingUid;
			_fOpening = fOpening;
			_topOffset = topOffset;
		}

		public string OpeningUid => _openingUid;

		/// <summary>
		/// The header's top segment line, which the cripple positions are measured along, left to
		/// right (null when the opening has no header segment).
		/// </summary>
		public Curve GetHeaderLine()
		{
			try
			{
				return _openingHeader?.Header?.TopSegment?.ProfileCurve?.GetCurve();
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// The cripple line through the given point. The point is moved (by reference) onto the
		/// header, where the stud stands. Returns null when no top could be found above it.
		/// </summary>
		public CrippleInsertLineData GetTopCrippleInsertLineData(ref XYZ originalPosition)
		{
			var fv = _frame?.CommonWallFrameInfo?.FrameV;
			if (originalPosition == null || fv == null)
			{
				return null;
			}
			XYZ up = fv.BottomToTop.Normalize();

			var data = new CrippleInsertLineData();
			XYZ bottom = GetBottom(originalPosition, up, data);
			if (bottom == null)
			{
				return null;
			}
			originalPosition = bottom;

			XYZ top = GetTop(bottom, up, data);
			if (top == null || top.DistanceTo(bottom) < Tolerance || (top - bottom).DotProduct(up) <= 0)
			{
				return null;
			}

			data.InsertLine = Line.CreateBound(bottom, top);
			return data;
		}

		/// <summary>
		/// Where the stud stands: on a header frame member when the opening has one, else on the
		/// header's top segment line.
		/// </summary>
		private XYZ GetBottom(XYZ point, XYZ up, CrippleInsertLineData data)
		{
			var headerSegment = _openingHeader?.Header?.TopSegment;
			data.BottomUID = headerSegment?.UID;

			try
			{
				if (_fOpening?.HeaderFrame?.Segments?.Segments != null && _fOpening.HeaderFrame.Segments.Segments.Any())
				{
					PointAndElement onFrame = _fOpening.HeaderFrame.GetIntersection(_fOpening, _frame.CommonWallFrameInfo.FrameV, _doc, point, true, _frame);
					if (onFrame?.Point != null)
					{
						data.JoinsOnStart = onFrame;
						data.BottomFlange = onFrame.Element != null ? onFrame.Element.GetB() : 0;
						return onFrame.Point;
					}
				}
			}
			catch
			{
			}

			Curve headerLine = GetHeaderLine();
			if (headerLine == null)
			{
				return null;
			}
			XYZ onHeader = IntersectVertical(headerLine, point, up);
			if (onHeader == null)
			{
				return null;
			}

			Element headerBeam = null;
			try
			{
				headerBeam = _openingHeader.Header.GetAllBeams(_doc, false).FirstOrDefault();
			}
			catch
			{
			}
			data.JoinsOnStart = new PointAndElement(onHeader, headerBeam);
			data.BottomFlange = headerBeam != null ? headerBeam.GetB() : headerSegment.ProfileCurve.GetB();
			return onHeader;
		}

		/// <summary>
		/// Where the stud ends: topOffset below the point where the line up leaves the profile,
		/// recording the top plate segment met there.
		/// </summary>
		private XYZ GetTop(XYZ bottom, XYZ up, CrippleInsertLineData data)
		{
			XYZ top = null;
			if (_intersectManager != null)
			{
				try
				{
					_intersectManager.ProvideIntersection(_doc, bottom, up, out XYZ _, out XYZ profileTop);
					top = profileTop;
				}
				catch
				{
				}
			}

			ProfileSegment plate = FindTopPlate(top ?? bottom, up, out XYZ onPlate);
			if (top == null)
			{
				// No profile to intersect: the stud runs to the top plate line itself.
				top = onPlate;
			}
			if (top == null)
			{
				return null;
			}
			top = top - up * _topOffset;

			if (plate != null)
			{
				data.TopUID = plate.UID;
				Element plateBeam = null;
				try
				{
					plateBeam = plate.ProfileCurve?.GetAllBeams(_doc)?.FirstOrDefault();
				}
				catch
				{
				}
				data.TopIntersectCustom = new PointAndElement(top, plateBeam);
				data.TopFlange = plateBeam != null ? plateBeam.GetB() : plate.ProfileCurve?.GetB() ?? 0;
			}
			return top;
		}

		/// <summary>The top plate segment straight above (or at) the point, nearest first.</summary>
		private ProfileSegment FindTopPlate(XYZ point, XYZ up, out XYZ onPlate)
		{
			onPlate = null;
			List<ProfileSegment> plates;
			try
			{
				plates = _frame.GetTopPlateSegments();
			}
			catch
			{
				return null;
			}
			ProfileSegment best = null;
			double bestDistance = double.MaxValue;
			foreach (var plate in plates ?? new List<ProfileSegment>())
			{
				Curve curve = null;
				try
				{
					curve = plate?.ProfileCurve?.GetCurve();
				}
				catch
				{
				}
				if (curve == null)
				{
					continue;
				}
				XYZ hit = IntersectVertical(curve, point, up);
				if (hit == null)
				{
					continue;
				}
				double distance = Math.Abs((hit - point).DotProduct(up));
				if (distance < bestDistance)
				{
					bestDistance = distance;
					best = plate;
					onPlate = hit;
				}
			}
			return best;
		}

		/// <summary>Where the vertical line through the point crosses the curve (within the curve).</summary>
		private static XYZ IntersectVertical(Curve curve, XYZ point, XYZ up)
		{
			try
			{
				Line vertical = LineUtils.NewLineUnbound(point, up);
				return curve.GetIntersectPointsReal(vertical)?.FirstOrDefault();
			}
			catch
			{
				return null;
			}
		}
	}
}
