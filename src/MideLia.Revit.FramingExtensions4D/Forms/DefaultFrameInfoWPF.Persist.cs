/*
 * Builds the end-connection editor and writes the form's rule-parameter edits back into the frame
 * and the default settings. The end-segment constructor picks one join view model by join type and
 * wraps it in a single tree tab. It then re-fires the beam-type parameters and reinitialises for
 * the frame's configuration type. Persisting goes through PersistDefaultSettings, which branches
 * on the _mode integer given at construction and asks each relevant view model or manager to pull
 * values from its rule parameters. Most steps sit in their own try block, so one failure does not
 * stop the rest, and PersistConfig runs that step before handing a configuration to the cached
 * repository.
 */
using System;
using System.Linq;
using MideLia.Revit.Extentions.Utilities;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.V;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using MideLia.Revit.FramingExtensions4D.Classes.XmlInfoClasses.FilterClasses;
using MideLia.Revit.FramingExtensions4D.Forms.MarkupExtensions.EnumerationExtension;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.WPFStyles.ObservableCollections;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Visibility = System.Windows.Visibility;

namespace MideLia.Revit.FramingExtensions4D.Forms
{
	public partial class DefaultFrameInfoWPF
	{
		/// <summary>
		/// The mode passed here later decides which branches of PersistDefaultSettings run. Join
		/// types are tested V first, then L, then F, so only the first match builds a tab; a type
		/// matching none leaves treeTabs empty.
		/// </summary>
		public DefaultFrameInfoWPF(EndFrameSegment endSegment, TotalFrame frame, Document doc, int mode, MainWindow mainWindow, BeamTypesCahce beamCache, FrameHostType ft)
			: this(ft, frame.CommonWallFrameInfo.Filter)
		{
			this._formWindow = mainWindow;
			this._endSegment = endSegment;
			this._mode = mode;
			this._frame = frame;
			this._defaultsFrameInfo = this._frame.GetDefaultFrameInfo();
			this._doc = doc;
			this.treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();
			bool enableFormulasOnWoodDefault = this._frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements;
			bool enableFormulasOnWood =
				enableFormulasOnWoodDefault;
			if (FramingJoins.JoinTypes.WallJoinTypeUtils.IsVJoin(endSegment.JoinType))
			{
				this.VJoinsManager = new VJoinsVmManager();
				VJoinInfoWPF vJoin = new VJoinInfoWPF(endSegment.JoinType, this._typesFilter, enableFormulasOnWood);
				vJoin.CreateRuleParameters(endSegment, doc, frame, beamCache, frame.GetConfigurationType());
				this.VJoinsManager.Add(vJoin);
				// The tab lists every view model in VJoinsManager, which at this point is only the
				// V join just added.
				NameIRuleParameterProviderExtended vJoinTab = new NameIRuleParameterProviderExtended(Ac.Mui.Localization.GetString("globalCaptionVConnectionTree"), new ObservableCollectionEx<IRuleParameterExtendedProvider>(this.VJoinsManager.ViewModels), "",Visibility.Hidden);
				vJoinTab.ImageResourceName = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component/Forms/Resources/Images/Tree/V_Connections.png";
				this.treeTabs.Add(vJoinTab);
			}
			else if (FramingJoins.JoinTypes.WallJoinTypeUtils.IsLJoin(endSegment.JoinType))
			{
				this.lJoinInfoOuter = new LJoinInfoVM(endSegment.JoinType, this._typesFilter, enableFormulasOnWood);
				this.lJoinInfoOuter.CreateRuleParameters(endSegment, doc, frame, beamCache, frame.GetConfigurationType());
				
				string name = "L Connection";
				ObservableCollectionEx<IRuleParameterExtendedProvider> ruleParameters = new ObservableCollectionEx<IRuleParameterExtendedProvider>() { this.lJoinInfoOuter};
				NameIRuleParameterProviderExtended lJoinTab = new NameIRuleParameterProviderExtended(name,ruleParameters,"", Visibility.Hidden);
				lJoinTab.ImageResourceName = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component/Forms/Resources/Images/Tree/L_Connections.png";
				this.treeTabs.Add(lJoinTab);
			}
			else if (FramingJoins.JoinTypes.WallJoinTypeUtils.IsFJoin(endSegment.JoinType))
			{
				this.FreeJoinsManager = new FJoinsVmManager();
				FJoinInfoWPF fJoin = new FJoinInfoWPF(endSegment.JoinType, this._typesFilter, enableFormulasOnWood);
				fJoin.CreateRuleParameters(endSegment, doc, frame, beamCache, frame.GetConfigurationType());
				this.FreeJoinsManager.Add(fJoin);
				// A free join is split further: T butt joints take caption and image from
				// treeInfo.TConnection, free L joins reuse the L caption and image, and anything
				// else gets the free-end tab.
				if (FramingJoins.JoinTypes.WallJoinTypeUtils.IsTButt(endSegment.JoinType))
				{
					NameIRuleParameterProviderExtended tButt = new NameIRuleParameterProviderExtended(this.treeInfo.TConnection.DisplayName,
						new ObservableCollectionEx<IRuleParameterExtendedProvider>(this.FreeJoinsManager.ViewModels), "TConnection", Visibility.Hidden);
					tButt.ImageResourceName = this.treeInfo.TConnection.ResourceImage;
					this.treeTabs.Add(tButt);
				}
				else if (FramingJoins.JoinTypes.WallJoinTypeUtils.IsFreeLJoin(endSegment.JoinType))
				{
					NameIRuleParameterProviderExtended fl =new NameIRuleParameterProviderExtended("L Connection",
						new ObservableCollectionEx<IRuleParameterExtendedProvider>(this.FreeJoinsManager.ViewModels), "",Visibility.Hidden);
					fl.ImageResourceName = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component/Forms/Resources/Images/Tree/L_Connections.png";
					this.treeTabs.Add(fl);
				}
				else
				{
					NameIRuleParameterProviderExtended free = new NameIRuleParameterProviderExtended(Ac.Mui.Localization.GetString("globalCaptionFreeEndConnection"),
						new ObservableCollectionEx<IRuleParameterExtendedProvider>(this.FreeJoinsManager.ViewModels), "",Visibility.Hidden);
					free.ImageResourceName = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component/Forms/Resources/Images/Tree/Free_End_Connection.png";
					this.treeTabs.Add(free);
				}

			}

			// Runs only after the join view models have built their rule parameters, because it
			// re-sets beam-type values on those parameters; earlier there would be nothing to
			// re-fire.
			ReTriggerBeamTypesEndSegment();

			ReInitByConfigurationType(frame.GetConfigurationType());
		}




		#region Tweak to Button
		/// <summary>
		/// The null checks matter because the constructor creates only one join model. For example,
		/// an L end segment leaves FreeJoinsManager and VJoinsManager null, so only lJoinInfoOuter
		/// is re-fired. Any exception is swallowed.
		/// </summary>
		private void ReTriggerBeamTypesEndSegment()
		{
			try
			{
				if (lJoinInfoOuter != null)
					ReTriggerFrameJoinBeamTypes(lJoinInfoOuter.RuleParameters, lJoinInfoOuter.GroupName);

				if (lJoinInfoInternal != null)
					ReTriggerFrameJoinBeamTypes(lJoinInfoInternal.RuleParameters, lJoinInfoInternal.GroupName);

				if (this.FreeJoinsManager != null)
					this.FreeJoinsManager.RetrigerBeamType();

				if (this.VJoinsManager != null)
					this.VJoinsManager.RetrigerBeamType();

				if (this.tJoinInfo != null)
					ReTriggerFrameJoinBeamTypes(this.tJoinInfo.RuleParameters, this.tJoinInfo.GroupName);
			}
			catch
			{ }
		}
		/// <summary>
		/// Looks up three beam-type parameters by name: one built from the group name, so group
		/// "Outer" gives "OuterruleBeamType", and two fixed names. Each lookup has its own try, so
		/// one failure still lets the others run. A missing name yields null, which
		/// RetriggerRuleParameter ignores.
		/// </summary>
		public static void ReTriggerFrameJoinBeamTypes(ObservableCollectionEx<RuleParameterExtended> ruleParameters, string groupName)
		{
			try
			{
				//retrigger beam type
				try
				{
					DefaultFrameInfoWPF.RetriggerRuleParameter(ruleParameters.FirstOrDefault(x => x.Name == groupName + "ruleBeamType"));
				}
				catch
				{ }
				try
				{
					DefaultFrameInfoWPF.RetriggerRuleParameter(ruleParameters.FirstOrDefault(x => x.Name == "CommonTypeInfoBaseruleBeamType"));
				}
				catch
				{ }
				try
				{
					DefaultFrameInfoWPF.RetriggerRuleParameter(ruleParameters.FirstOrDefault(x => x.Name == "LNonRotatableTyperuleBeamType"));
				}
				catch
				{ }
			}
			catch { }

		}

		public static void RetriggerRuleParameter(RuleParameterExtended rp)
		{
			try
			{
				// Assigning ValueString its own current value runs the property setter again, so
				// whatever the setter does is repeated without the value being edited.
				if (rp != null)
					rp.ValueString = rp.ValueString;
			}
			catch { }
		}
		#endregion

		#region Persist
		/// <summary>
		/// With a frame present the settings are written with persistToXML false; with no frame the
		/// default of true is used.
		/// </summary>
		internal void Persist(Document doc)
		{
			if (this._frame != null)
			{

				PersistDefaultSettings(doc, false);
			}
			else
			{
				PersistDefaultSettings(doc);
			}
		}

		/// <summary>
		/// The as-cast yields null when the defaults are not a FrameConfigurationInfo. The overload
		/// below then still updates the settings but skips the repository write.
		/// </summary>
		internal void PersistConfig(Document doc, string configurationFileName = "", bool isPredefinedConfig = true, string GUID="X")
		{
			this.PersistConfig(doc, this._defaultsFrameInfo as FrameConfigurationInfo, configurationFileName, isPredefinedConfig, GUID);
		}
		internal void PersistConfig(Document doc, FrameConfigurationInfo frameConfigurationInfo, string configurationFileName = "", bool isPredefinedConfig = true, string GUID="X")
		{
			try
			{
				bool notWallPlus = GUID != "X";
				PersistDefaultSettings(doc, false);
				// Any other GUID works on an XML clone, taken after the edits are written back, so
				// the GUID and predefined flag set below never reach the in-memory defaults.
				if (notWallPlus)
				{
					frameConfigurationInfo = ObjectCopier.CloneXML(frameConfigurationInfo);
				}
				if (frameConfigurationInfo != null)
				{
					// The predefined flag is only set when a file name is given; with a blank name
					// the configuration keeps its current flag.
					if (!string.IsNullOrWhiteSpace(configurationFileName))
						frameConfigurationInfo.IsPedefinedConfig = isPredefinedConfig;

					// The GUID is replaced only on the clone path, since this is the same test
					// that decided cloning above.
					if (GUID != "X")
						frameConfigurationInfo.GUID = GUID;


					WallPlusConfigRepository.GetCachedConfigurationsRepository(true).Persist(frameConfigurationInfo, doc, configurationFileName);
				}
			}
			catch { }

		}

		/// <summary>
		/// Each _mode value selects its own set of updates. Modes 0 and 1 also share the stud,
		/// common-info, offset, plate and ridge steps further down. The V-like framing-end
		/// processing at the end runs for every mode.
		/// </summary>
		private void PersistDefaultSettings(Document doc, bool persistToXML = true)
		{
			try
			{
				try
				{
					if (this._mode == 1)
					{
						// In mode 1 the preview flag comes from the frame's configuration type,
						// whereas mode 0 takes it from the default common framing settings.
						ConfigurationType cofigurationType = this._frame.GetConfigurationType();
						bool typePreviewVsible = GLOBAL_SETTINGS.IsTypePreviewVsible(cofigurationType, false);

						//NOGGINGS
						this.StandartNoggingsManager.UpdateFromRuleParameters(doc);
						this.VerticalNoggingsManager.UpdateFromRuleParameters(doc);
						this.CutOpeningNoggingsManager.UpdateFromRuleParameters(doc);
						this._verticalFreeNoggingInfoVM.UpdateFromRuleParameters(doc, typePreviewVsible);
						//END NOGGINGS

						//Additional
						this.UpdateDetails(doc);
						//end additional

						try
						{
							this._bracingInfoVM.UpdateFromRuleParameters(doc);
						}
						catch { }
						try
						{
							this._bracingCornerInfoVM.UpdateFromRuleParameters(doc);
						}
						catch
						{ }

						try
						{
							this._bracingGroupInfoVM.UpdateFromRuleParameters(doc);
						}
						catch
						{ }

						try
						{
							// The null-conditional calls let this block run even when those view
							// models were never created.
							this.instanceToolSettingsVM?.UpdateFromRuleParameters(doc);
							this.typeToolSettingsVM?.UpdateFromRuleParameters(doc);
							this._filterTypesVm?.UpdateRuleParameters();
							this._configurationsFilter?.Update();
						}
						catch
						{ }
						try
						{
							this._bothFrameEndsModifyVm?.UpdateFromRuleParameters();
						}
						catch
						{ }

					}
				}
				catch
				{ }

				try
				{
					if (this._mode == 0)
					{
						// These calls assume the tool-settings view models exist. An exception
						// here skips the remaining mode 0 updates in this block.
						this.instanceToolSettingsVM.UpdateFromRuleParameters(doc);
						this.typeToolSettingsVM.UpdateFromRuleParameters(doc);
						this._configurationsFilter?.Update();
						// The default wall frame takes the instance tool settings, refreshed just
						// above, before those settings are persisted.
						this._defaultsFrameInfo.DefaultWallFrame.ToolsSettings = this.instanceToolSettingsVM.Base;
						this.instanceToolSettingsVM.Base.Persist();


						this.CommonSettingsVm.UpdateFromRuleParameters(doc);
						this._filterTypesVm.UpdateRuleParameters();

						//NOGGINGS
						this.StandartNoggingsManager.UpdateFromRuleParameters(doc);
						this.VerticalNoggingsManager.UpdateFromRuleParameters(doc);
						this.CutOpeningNoggingsManager.UpdateFromRuleParameters(doc);

						bool showSpacingType = GLOBAL_SETTINGS.IsTypePreviewVsible(this._defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType, false);
						this._verticalFreeNoggingInfoVM.UpdateFromRuleParameters(doc, showSpacingType);
						//END NOGGINGS

						//Additional
						
						try
						{
							// Mode 0 updates three detail managers one by one; unlike
							// UpdateDetails, which mode 1 uses, it leaves HolesOnPlateManager out.
							this.DetailsOnPlateManager.UpdateFromRuleParameters(doc);
						}
						catch
						{ }
						try
						{
							this.DetailsOnStudManager.UpdateFromRuleParameters(doc);
						}
						catch
						{ }
						try
						{
							this.AdditionalDetailsManager.UpdateFromRuleParameters(doc);
						}
						catch
						{ }
						//end additional

						try
						{
							this._bracingInfoVM.UpdateFromRuleParameters(doc);
						}
						catch
						{ }
						try
						{
							this._bracingCornerInfoVM.UpdateFromRuleParameters(doc);
						}
						catch
						{ }
						try
						{
							this._bracingGroupInfoVM.UpdateFromRuleParameters(doc);
						}
						catch
						{ }
					}
				}
				catch
				{ }

				try
				{
					if (this._mode == 787)
					{
						this._bracingInfoVM.UpdateFromRuleParameters(doc);
					}
				}
				catch
				{ }

				// Mode 4 updates the end segment through whichever join model matches its join
				// type, the same classification the constructor used to build that model.
				if (this._mode == 4)
				{
					if (FramingJoins.JoinTypes.WallJoinTypeUtils.IsLJoin(this._endSegment.JoinType))
					{
						this.lJoinInfoOuter.UpdateFromRuleParameters(this._endSegment, doc);
					}
					else if (FramingJoins.JoinTypes.WallJoinTypeUtils.IsFJoin(this._endSegment.JoinType))
					{
						this.FreeJoinsManager.UpdateFromRuleParameters(this._endSegment, doc);
					}
					else if (FramingJoins.JoinTypes.WallJoinTypeUtils.IsVJoin(this._endSegment.JoinType))
					{
						this.VJoinsManager.UpdateFromRuleParameters(this._endSegment, doc);
					}
				}
			}
			catch { }
			try
			{
				if (this._mode == 3)
				{
					// Mode 3 writes the T join's rule parameters into _tJoinInfooo.
					this.tJoinInfo.UpdateFromRuleParameters(this._tJoinInfooo, doc);
				}
			}
			catch
			{ }
			try
			{
				if (this._mode == 99)
				{
					_horAdditionalElementInfoVM.UpdateFromRuleParameters(doc);
				}
			}
			catch
			{ }
			try
			{
				if (this._mode == 88)
				{
					this._bracingGroupInfoVM.UpdateFromRuleParameters(doc);
				}
			}
			catch
			{ }
			try
			{
				if (this._mode == 999)
					_verAdditionalElementInfoVM.UpdateFromRuleParameters(doc, false);
			}
			catch
			{ }
			try
			{
				if (this._mode == 2)
				{
					this._openingVmsManager.UpdateFromRuleParameters(this._fOpening.OpeningSettings, doc);
					this._fOpeningSettings.UpdateFromRuleParameters(this._fOpening, doc, this._frame);
				}
			}
			catch (Exception)
			{ }

			try
			{
				// The plate and ridge managers are called through null-conditionals, so these
				// shared mode 0 and 1 steps are skipped rather than failing when a manager is
				// absent.
				if (this._mode == 0 || this._mode == 1)
					this._plateVmsManager?.Update();
			}
			catch
			{ }
			try
			{
				if (this._mode == 0 || this._mode == 1)
				{
					// Stud settings are refreshed in the defaults first and then copied onto the
					// frame's common info when a frame exists; without a frame only the defaults
					// change.
					this._defaultsFrameInfo.DefaultVerticalStudsInfo.UpdateFromRuleParameters(doc);

					if (this._frame != null)
					{
						this._frame.CommonWallFrameInfo.DGL1 = this._defaultsFrameInfo.DefaultVerticalStudsInfo.DGL1;
						this._frame.CommonWallFrameInfo.SameStartEndOffset = this._defaultsFrameInfo.DefaultVerticalStudsInfo.SameStartEndOffset;
						this._frame.CommonWallFrameInfo.StudSpacingType = this._defaultsFrameInfo.DefaultVerticalStudsInfo.StudSpacingType;
						this._frame.CommonWallFrameInfo.Spacing = this._defaultsFrameInfo.DefaultVerticalStudsInfo.Spacing;

						// For Start and End the right gap comes from DGR1. For Both it is copied
						// from DGL1, so DGL1 = 600 gives DGL1 = DGR1 = 600. Other spacing types
						// leave DGR1 unchanged.
						switch (this._defaultsFrameInfo.DefaultVerticalStudsInfo.StudSpacingType)
						{
							case SpacingType.Start:
								this._frame.CommonWallFrameInfo.DGL1 = this._defaultsFrameInfo.DefaultVerticalStudsInfo.DGL1;
								this._frame.CommonWallFrameInfo.DGR1 = this._defaultsFrameInfo.DefaultVerticalStudsInfo.DGR1;
								break;
							case SpacingType.Both:
								this._frame.CommonWallFrameInfo.DGL1 = this._defaultsFrameInfo.DefaultVerticalStudsInfo.DGL1;
								this._frame.CommonWallFrameInfo.DGR1 = this._defaultsFrameInfo.DefaultVerticalStudsInfo.DGL1;//this B for Both
								break;
							case SpacingType.End:
								this._frame.CommonWallFrameInfo.DGL1 = this._defaultsFrameInfo.DefaultVerticalStudsInfo.DGL1;
								this._frame.CommonWallFrameInfo.DGR1 = this._defaultsFrameInfo.DefaultVerticalStudsInfo.DGR1;
								break;
							default:
								break;
						}
					}
				}
			}
			catch
			{ }
			try
			{
				if (this._mode == 0 || this._mode == 1)
				{
					this._defaultsFrameInfo.DefaultWallCommonInfo.UpdateFromRuleParameters(doc);
					this._ridgeVmsManager?.Update();
				}
			}
			catch
			{ }
			try
			{
				if (this._mode == 0 || this._mode == 1)
				{
					this._defaultsFrameInfo.DefaultWallOffsetsInfo.UpdateFromRuleParameters(doc);
				}
			}
			catch
			{ }

			try
			{
				if (this._mode == 0)
				{
					// All five join models are expected to exist here. The first call that throws
					// ends this block, leaving the joins after it not updated.
					this.lJoinInfoOuter.UpdateFromRuleParameters(this._defaultsFrameInfo.DefaultWallFrame, doc);
					this.lJoinInfoInternal.UpdateFromRuleParameters(this._defaultsFrameInfo.DefaultWallFrame, doc);
					this.tJoinInfo.UpdateFromRuleParameters(this._defaultsFrameInfo.DefaultWallFrame, doc);
					this.FreeJoinsManager.UpdateFromRuleParameters(this._defaultsFrameInfo.DefaultWallFrame, doc);
					this.VJoinsManager.UpdateFromRuleParameters(this._defaultsFrameInfo.DefaultWallFrame, doc);
				}
			}
			catch
			{ }

			try
			{
				//FRAMING ENDS FOR V LIKE PARAMETERS
				IfDoNotMakePanelsThenVIsCutEnds vlikeRP = new IfDoNotMakePanelsThenVIsCutEnds();
				// Applied to the defaults and then to the frame, whatever the mode.
				vlikeRP.Process(_defaultsFrameInfo);
				vlikeRP.Process(_frame);
			}
			catch { }

		}


		/// <summary>
		/// Each of the four detail managers is updated in its own try, so one failing manager does
		/// not stop the others.
		/// </summary>
		public void UpdateDetails( Document doc)
		{
			try
			{
				this.HolesOnPlateManager.UpdateFromRuleParameters(doc);
			}
			catch
			{ }
			try
			{
				this.DetailsOnPlateManager.UpdateFromRuleParameters(doc);
			}
			catch
			{ }
			try
			{
				this.DetailsOnStudManager.UpdateFromRuleParameters(doc);
			}
			catch
			{ }
			try
			{
				this.AdditionalDetailsManager.UpdateFromRuleParameters(doc);
			}
			catch
			{ }
		}

		/// <summary>
		/// Handles either or both opening configurations; each is updated only when its config is
		/// set.
		/// </summary>
		public void PersistDefaultSettingsOpening(Document doc, bool persistToXML = true)
		{
			if (this._openingConfig != null)
			{
				this.PersistOpeningFromModifyOpeningConfigs(doc);
			}
			if (this._joinedOpeningConfig != null)
			{
				// The four joined view models are updated before OpeningCommonOp writes into
				// _joinedOpeningConfig. Only that last call is guarded, so an exception among the
				// first four reaches the caller.
				this._joinedTrimmerVM.UpdateFromRuleParameters();
				this._joinedOpeningVmsManager.UpdateFromRuleParameters();
				this._joinedBottomTrimmerVm.UpdateFromRuleParameters();
				_joinedBottomTrimmerCustomVm.UpdateCustomJoinParameters();

				try
				{
					this._joinedOpeningVmsManager.OpeningCommonOp.UpdateFromRuleParameters(this._joinedOpeningConfig, doc);
				}
				catch
				{ }
			}
		}

		public void PersistOpeningFromModifyOpeningConfigs(Document doc)
		{
			try
			{
				// If nothing is selected or the item is not an EnumerationMember, the cast gives
				// null and the exception is swallowed. The material type then stays unchanged, and
				// the rule-parameter update below still runs.
				this._openingConfig.MeterialType = (StructuralMaterialType)(this._formWindow.cbMaterialType.SelectedItem as EnumerationMember).Value;
			}
			catch
			{ }
			try
			{
				// The view model manager writes into _openingConfig before the config refreshes
				// from its own rule parameters.
				this._openingVmsManager.UpdateFromRuleParameters(this._openingConfig, doc);
				this._openingConfig.UpdateFromRuleParameters(doc);
			}
			catch
			{ }
		}
		#endregion
	}
}
