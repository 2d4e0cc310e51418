/*
 * Sets up the rule parameter editors for one end of a wall frame, choosing the editor kind from
 * the end segment's join type at construction. Tabs, beam type refresh, write back and caller
 * actions then go to whichever editor was made; at most one of the three fields is set. Most
 * methods swallow failures, so a failed step leaves this end with fewer or no tabs rather than
 * raising an error.
 */
using System;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Forms;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using MideLia.Revit.WPFStyles.ObservableCollections;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins
{
   public class FrameEndModifyVmManager
   {
      private readonly EndFrameSegment _endSegment;
      private readonly TotalFrame _totalWallFrame;
      private readonly Document _doc;
      private readonly BeamTypesCahce _beamCache;

      private LJoinInfoVM _lJoinInfoOuter;
      private FJoinsVmManager _freeJoinsManager;
      private VJoinInfoWPF _vJoinInfo;

      public FrameEndModifyVmManager(EndFrameSegment endSegment, TotalFrame totalWallFrame, Document doc, BeamTypesCahce beamCache)
      {
         _endSegment = endSegment;
         _totalWallFrame = totalWallFrame;
         _doc = doc;
         _beamCache = beamCache;

         Init();
      }

      /// <summary>
      /// The join type checks run in the order L, F, V and the first match wins. A type that
      /// matches none leaves every field null, so GetTabs returns an empty collection and the other
      /// calls do nothing.
      /// </summary>
      private void Init()
      {
         try
         {
            var filter = _totalWallFrame.CommonWallFrameInfo.Filter;
            var enableAdvancedForWood = _totalWallFrame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements;
            if (WallJoinTypeUtils.IsLJoin(_endSegment.JoinType))
            {
               _lJoinInfoOuter = new LJoinInfoVM(_endSegment.JoinType, filter, enableAdvancedForWood);
               _lJoinInfoOuter.CreateRuleParameters(_endSegment, _doc, _totalWallFrame, _beamCache, _totalWallFrame.GetConfigurationType());
            }
            else if (WallJoinTypeUtils.IsFJoin(_endSegment.JoinType))
            {
               // The manager is assigned before its editor is built. If CreateRuleParameters
               // throws, the manager stays set but holds no editor, and the exception is swallowed
               // below.
               _freeJoinsManager = new FJoinsVmManager();

               var fJoinInfo = new FJoinInfoWPF(_endSegment.JoinType, filter, enableAdvancedForWood);
               fJoinInfo.CreateRuleParameters(_endSegment, _doc, _totalWallFrame, _beamCache, _totalWallFrame.GetConfigurationType());

               _freeJoinsManager.Add(fJoinInfo);
            }
            else if (WallJoinTypeUtils.IsVJoin(_endSegment.JoinType))
            {
               _vJoinInfo = new VJoinInfoWPF(_endSegment.JoinType, filter, enableAdvancedForWood);
               _vJoinInfo.CreateRuleParameters(_endSegment, _doc, _totalWallFrame, _beamCache, _totalWallFrame.GetConfigurationType());
            }
         }
         catch
         {
         }
      }

      public ObservableCollectionEx<IRuleParameterExtendedProvider> GetTabs()
      {
         // Tabs are added with free join editors first, then L, then V, the same order the other
         // methods use, and a new collection is made on each call.
         var tabs = new ObservableCollectionEx<IRuleParameterExtendedProvider>();
         try
         {
            if (_freeJoinsManager != null)
               foreach (var infoWpf in _freeJoinsManager.ViewModels)
                  tabs.Add(infoWpf);

            if (_lJoinInfoOuter != null)
               tabs.Add(_lJoinInfoOuter);

            if (_vJoinInfo != null)
            {
               tabs.Add(_vJoinInfo);
            }
         }
         catch
         {
         }

         return tabs;
      }

      internal void RetrigerBeamType()
      {
         try
         {
            if (_freeJoinsManager != null)
               _freeJoinsManager.RetrigerBeamType();

            // The L and V editors refresh their beam types through the shared static helper, each
            // passing its own parameters and group name.
            if (_lJoinInfoOuter != null)
               DefaultFrameInfoWPF.ReTriggerFrameJoinBeamTypes(_lJoinInfoOuter.RuleParameters, _lJoinInfoOuter.GroupName);

            if (_vJoinInfo != null)
               DefaultFrameInfoWPF.ReTriggerFrameJoinBeamTypes(_vJoinInfo.RuleParameters, _vJoinInfo.GroupName);
         }
         catch
         {
         }
      }

      internal void UpdateFromRuleParameters()
      {
         try
         {
            if (_freeJoinsManager != null)
               _freeJoinsManager.UpdateFromRuleParameters(_endSegment, _doc);

            if (_lJoinInfoOuter != null)
               _lJoinInfoOuter.UpdateFromRuleParameters(_endSegment, _doc);

            if (_vJoinInfo != null)
               _vJoinInfo.UpdateFromRuleParameters(_endSegment, _doc);
         }
         catch
         {
         }
      }

      /// <summary>
      /// Unlike the other methods here, this has no try block, so anything the action throws for
      /// the L or V editor reaches the caller.
      /// </summary>
      public void ExecuteOnRuleParameters(Action<ObservableCollectionEx<RuleParameterExtended>> actionToExecute)
      {
         if (_freeJoinsManager != null)
            _freeJoinsManager.ExecuteOnRuleParameters(actionToExecute);

         if (_lJoinInfoOuter != null)
            actionToExecute(_lJoinInfoOuter.RuleParameters);

         if (_vJoinInfo != null)
            actionToExecute(_vJoinInfo.RuleParameters);
      }
   }
}
