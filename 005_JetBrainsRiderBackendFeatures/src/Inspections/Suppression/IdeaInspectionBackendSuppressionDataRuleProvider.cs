/*
 * Bridges a protocol data constant into the backend data context. When the incoming constant is
 * inspection suppression data, one rule is produced that answers DISABLE_INSPECTION_DATA with that
 * same object. Any other constant yields no rules.
 */
using System.Collections.Generic;
using JetBrains.Application.DataContext;
using JetBrains.Application.Parts;
using JetBrains.Platform.RdFramework.Actions.Backend;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.Inspections;

namespace JetBrains.Rider.Backend.Features.Inspections.Suppression
{
  [ShellComponent(Instantiation.DemandAnyThreadSafe)]
  public class IdeaInspectionBackendSuppressionDataRuleProvider : IRdDataRuleProvider
  {
    public IEnumerable<IDataRule> GetDataRules(RdDataConstant constant)
    {
      if (constant is RdIdeaInspectionBackendSuppressionDataConstant disableWarningDataConstant)
      {
        yield return new DataRule<RdIdeaInspectionBackendSuppressionDataConstant>("DisableWarningData",
          DisableWarningDataConstants.DISABLE_INSPECTION_DATA,
          _ => disableWarningDataConstant);
      }
    }
  }
}
