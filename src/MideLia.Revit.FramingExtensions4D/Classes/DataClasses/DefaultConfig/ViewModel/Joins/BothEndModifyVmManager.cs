/*
 * Builds one end manager for the left end segment and one for the right. Both share the same whole
 * frame, document and beam type cache. Every call is passed to the pair, left first, and the two
 * ends' tab lists are merged so both ends show together.
 */
using System;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.WPFStyles.ObservableCollections;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins
{
   public class BothEndModifyVmManager
   {
      private FrameEndModifyVmManager _leftEndManager;
      private FrameEndModifyVmManager _rightEndManager;

      public BothEndModifyVmManager(EndFrameSegment leftEnd, EndFrameSegment rightEnd,
         TotalFrame totalWallFrame, Document doc, BeamTypesCahce beamCache)
      {
         _leftEndManager = new FrameEndModifyVmManager(leftEnd, totalWallFrame, doc, beamCache);
         _rightEndManager = new FrameEndModifyVmManager(rightEnd, totalWallFrame, doc, beamCache);
      }

      public void RetriggerBeamTypes()
      {
         _leftEndManager.RetrigerBeamType();
         _rightEndManager.RetrigerBeamType();
      }

      public void UpdateFromRuleParameters()
      {
         _leftEndManager.UpdateFromRuleParameters();
         _rightEndManager.UpdateFromRuleParameters();
      }

      public void ExecuteOnRuleParameters(Action<ObservableCollectionEx<RuleParameterExtended>> actionToExecute)
      {
         _leftEndManager.ExecuteOnRuleParameters(actionToExecute);
         _rightEndManager.ExecuteOnRuleParameters(actionToExecute);
      }

      /// <summary>
      /// Left tabs come first, and the right end's tabs are appended to the left manager's
      /// collection. That collection is built fresh on each call, so nothing the manager holds is
      /// altered.
      /// </summary>
      internal ObservableCollectionEx<IRuleParameterExtendedProvider> GetTabs()
      {
         var tabs = _leftEndManager.GetTabs();
         foreach (var tab in _rightEndManager.GetTabs())
            tabs.Add(tab);

         return tabs;
      }
   }
}
