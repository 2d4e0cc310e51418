/*
 * Keeps a list of V join editors and applies each operation to them in list order. Re-creation,
 * beam type refresh and caller actions stop at the first editor that throws and swallow the error.
 * Write back runs every editor and rethrows the failures together.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.WPFStyles.ObservableCollections;
using MideLia.Revit.FramingExtensions4D.Forms;
using MideLia.Revit.FramingExtensions4D.Forms.RP;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins
{
   public class VJoinsVmManager
   {
      /// <summary>
      /// This is a public mutable field, so code outside can change the list directly as well as
      /// through Add. Its order is the order in which every operation runs.
      /// </summary>
      public List<VJoinInfoWPF> ViewModels = new List<VJoinInfoWPF>();

      public VJoinsVmManager()
      {
      }

      public void Add(VJoinInfoWPF vJoinInfo)
      {
         ViewModels.Add(vJoinInfo);
      }

      public void ReCreateRuleParameters(DefaultFrameInfo defaultsFrameInfo, Document doc, BeamTypesCahce beamCache, ConfigurationType ct)
      {
         try
         {
            // If one editor throws, the editors after it keep their old rule parameters.
            ViewModels.ForEach(x => { x.CreateRuleParameters(defaultsFrameInfo, doc, beamCache, ct); });
         }
         catch
         {
         }
      }

      internal void RetrigerBeamType()
      {
         try
         {
            foreach (var v in ViewModels)
               DefaultFrameInfoWPF.ReTriggerFrameJoinBeamTypes(v.RuleParameters, v.GroupName);
         }
         catch
         {
         }
      }

      internal void UpdateFromRuleParameters(EndFrameSegment endSegment, Document doc)
      {
         UpdateEach(x => x.UpdateFromRuleParameters(endSegment, doc));
      }

      internal void UpdateFromRuleParameters(DefaultWallFrameInfo defaultWallFrameInfo, Document doc)
      {
         UpdateEach(x => x.UpdateFromRuleParameters(defaultWallFrameInfo, doc));
      }

      /// <summary>
      /// Writes every editor back, one that throws included, then passes on what they threw.
      /// </summary>
      private void UpdateEach(Action<VJoinInfoWPF> update)
      {
         // Example: with three editors where the second throws, the first and third are still
         // written back. One AggregateException holding the single error is then thrown.
         var errors = new List<Exception>();
         foreach (var x in ViewModels)
         {
            try
            {
               update(x);
            }
            catch (Exception ex)
            {
               errors.Add(ex);
            }
         }
         if (errors.Count > 0)
            throw new AggregateException(errors);
      }

      public void ExecuteOnRuleParameters(Action<ObservableCollectionEx<RuleParameterExtended>> actionToExecute)
      {
         try
         {
            // Anything the action throws is swallowed, and the editors after the failing one are
            // not visited.
            ViewModels.ForEach(x => { actionToExecute(x.RuleParameters); });
         }
         catch
         {
         }
      }
   }
}
