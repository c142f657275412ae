/*
 * Supplies inspection suppression data for actions that carry a timestamp model. When the model is
 * the suppression kind, one rule is yielded. Each time the rule is evaluated, it builds a new
 * suppression constant from the model's range, tool id and severity id. Other models yield
 * nothing.
 */
using System.Collections.Generic;
using JetBrains.Application.DataContext;
using JetBrains.Application.Parts;
using JetBrains.RdBackend.Common.Features.Actions.AsyncActions.DataRules.Providers;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.Inspections;

namespace JetBrains.Rider.Backend.Features.Inspections.Suppression
{
  [ShellComponent(Instantiation.DemandAnyThreadSafe)]
  public class IdeaInspectionBackendSuppressionTimestampDataRuleProvider : IRiderBackendActionTimestampDataRuleProvider
  {
    public IEnumerable<IDataRule> GetDataRules(ActionTimestampModel timestampModel)
    {
      if (timestampModel is InspectionBackendSuppressionTimestampModel model)
      {
        yield return new DataRule<RdIdeaInspectionBackendSuppressionDataConstant>("DisableWarningData",
          DisableWarningDataConstants.DISABLE_INSPECTION_DATA,
          _ => new RdIdeaInspectionBackendSuppressionDataConstant(model.Range,
            model.IdeaToolId, model.MelbetraSeverityId));
      }
    }
  }
}
