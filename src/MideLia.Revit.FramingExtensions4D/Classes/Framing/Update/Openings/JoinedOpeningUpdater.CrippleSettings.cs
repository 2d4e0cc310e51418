using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.GirderSettings;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Settings;
using MideLia.Revit.FramingExtensions4D.Classes.Enums;
using MideLia.Revit.FramingExtensions4D.Classes.Extensions;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Creators.Openings;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.WallTypeManager.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.Modifiers;
using MideLia.Revit.FramingExtensions4D.Classes.Parameters;
using MideLia.Revit.FramingExtensions4D.Classes.Parameters.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.RevitElements;
using MideLia.Revit.FramingExtensions4D.Classes.Stairs;
using MideLia.Revit.Extentions.UnitUtilities;
using MessageBoxExV01;
using Line = Autodesk.Revit.DB.Line;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
	public partial class JoinedOpeningUpdater : InBetweenBase
	{
		#region SETTINGS

		public static bool DoNotPlaceShorterBottomTrimmersInTwoSegmentJoin = true;
		private static bool _takeHeaderAndOtherElementConfigurationsEachTime = true;
		#endregion

		/// <summary>
		/// Null when the configs can't be read or none is found. The InBetweens of every shared
		/// segment are flattened into one sequence.
		/// </summary>
		private JoinedCrippleSettings PickCrippleSettings(List<SharedSegmentAndHeader> joined)
		{
			try
			{
				// Get all configs from all joined openings
				IEnumerable<JoinedOpeningConfig> allConfigs = joined
					.SelectMany(x => x.SharedSegment.InBetweens
						.OrderBy(y => y.IsMostLeftInBetweenInJoinedOpening || y.IsMostRightInBetweenInJoinedOpening)
						.Select(y => y.Config));

				return PickCrippleSettings(allConfigs);
			}
			catch
			{
				// ignored
			}

			return null;
		}

		/// <summary>
		/// This is the single-header variant with the same ordering and the same null-on-failure
		/// contract as the list overload.
		/// </summary>
		private JoinedCrippleSettings PickCrippleSettings(SharedSegmentAndHeader sharedHeader)
		{
			try
			{
				// Get all configs from all joined openings
				IEnumerable<JoinedOpeningConfig> allConfigs = sharedHeader.SharedSegment.InBetweens
					.OrderBy(x => x.IsMostLeftInBetweenInJoinedOpening || x.IsMostRightInBetweenInJoinedOpening)
					.Select(y => y.Config);

				return PickCrippleSettings(allConfigs);
			}
			catch
			{
				// ignored
			}

			return null;
		}

		/// <summary>
		/// A DoorToWindow config wins over any other. If the sequence is empty, the result is null.
		/// </summary>
		private static JoinedCrippleSettings PickCrippleSettings(IEnumerable<JoinedOpeningConfig> allConfigsInJoin)
		{
			try
			{
				// Pick first Door-Window join, since we don't place top trimmers on this type of join!
				JoinedOpeningConfig cripple =
					allConfigsInJoin.FirstOrDefault(x => x.JoinType == OpeningOpeningJoinType.DoorToWindow);

				if (cripple != null)
					return cripple.CrippleSettings;

				// Pick other type of join except Door-Window
				JoinedOpeningConfig otherCripple =
					allConfigsInJoin.FirstOrDefault(x => x.JoinType != OpeningOpeningJoinType.DoorToWindow);

				if (otherCripple != null)
					return otherCripple.CrippleSettings;
			}
			catch
			{
				// ignored
			}

			return null;
		}

		/// <summary>
		/// Only configs with a non-blank ConfigurationName are considered. A named WindowToWindow
		/// is preferred, then any named join whose type isn't Invalid. Otherwise the result is null.
		/// </summary>
		private static JoinedCrippleSettings PickCrippleSettingsForSillIfToPlaceTrimmers(
			IEnumerable<JoinedOpeningConfig> allConfigsInJoin)
		{
			try
			{
				// Pick first named Window-Window join
				// Dor-Door can't be since Door can't have bottom trimmer!
				JoinedOpeningConfig configurationWithName = allConfigsInJoin.Where(x =>
						!string.IsNullOrWhiteSpace(x.ConfigurationName))
					.FirstOrDefault(x => x.JoinType == OpeningOpeningJoinType.WindowToWindow);

				if (configurationWithName != null)
					return configurationWithName.CrippleSettings;

				// Pick any other named join that has a type
				JoinedOpeningConfig otherCripple = allConfigsInJoin.Where(x =>
						!string.IsNullOrWhiteSpace(x.ConfigurationName))
					.FirstOrDefault(x => x.JoinType != OpeningOpeningJoinType.Invalid);

				if (otherCripple != null)
					return otherCripple.CrippleSettings;
			}
			catch
			{
				// ignored
			}

			return null;
		}

		/// <summary>
		/// Returns the cripple placement and a line starting at the left segment's profile start
		/// point, running LeftToRight for the computed height. Null if no creation data contains
		/// this header's Uid or any step throws.
		/// </summary>
		private Tuple<CripplePlacementData, Line> GetTopCrippleData(JoinedFrameOpening jOpening,
			SharedSegmentAndHeaderSimple customHeader)
		{
			try
			{
				List<TopCripleCreationData> creationData = GetTopCrippleCreationData(jOpening);

				// Managers are initialised across all creation data before the lookup, so the
				// matched entry's managers are ready for PrepareForTopCripleCreation.
				InitTopCrippleManagers(jOpening, creationData);

				int cripleStackCounter = 0;
				// We can create only one kind of cripple on the save location!
				// i created data earlier!
				TopCripleCreationData createData = creationData.Find(cropData =>
					cropData.ContainedHeaderUids?.Any(h => h == customHeader.Uid) == true);

				if (createData != null)
				{
					FamilySymbol crippleStudSymbol;
					CrippleStudManager crippleStudManager;
					CripplePlacementData placementData;
					double height;
					PrepareForTopCripleCreation(jOpening, createData, cripleStackCounter, out height,
						out crippleStudSymbol, out crippleStudManager, out placementData);
					// we don't really need
					cripleStackCounter++;

					// Create data
					VerticalFrameSegment leftSegment = crippleStudManager.GetLeftSegment();

					// The line length equals height. For example, a height of 2.0 gives an end
					// point 2.0 units along LeftToRight from the start.
					Line crippleLine = LineUtils.NewLineBound(leftSegment.ProfileCurve.GetStartPoint(),
						leftSegment.ProfileCurve.GetStartPoint() + _frameVectors.LeftToRight * height);

					// Return result
					return new Tuple<CripplePlacementData, Line>(placementData, crippleLine);
				}
			}
			catch
			{
				// ignored
			}

			return null;
		}
	}
}
