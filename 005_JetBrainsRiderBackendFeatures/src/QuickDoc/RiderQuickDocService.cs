/*
 * Extends the quick-doc service for completion. When a completion lookup item is current, the data
 * context is cloned with extra data rules for that item, so documentation follows the highlighted
 * completion entry. When no lookup item is current, the base extension is used unchanged.
 */
#nullable enable
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.DataContext;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.QuickDoc;
using JetBrains.MelbeTra.Feature.Services.QuickDoc.DataRules;
using JetBrains.Rider.Backend.Features.QuickDoc.Lookup;

namespace JetBrains.Rider.Backend.Features.QuickDoc
{
  [SolutionComponent]
  public class RiderQuickDocService : QuickDocService
  {
    [NotNull]
    private readonly QuickDocCompletionAdditionalRuleProvider myCompletionAdditionalRuleProvider;

    public RiderQuickDocService(Lifetime lifetime, [NotNull] ISolution solution,
      [NotNull] DataContexts dataContexts,
      [NotNull] IEnumerable<IQuickDocProvider> providers,
      [NotNull] IEnumerable<IQuickDockAdditionalDataRulesProvider> dataRulesProviders,
      [NotNull] QuickDocCompletionAdditionalRuleProvider completionAdditionalRuleProvider)
      : base(lifetime, solution, dataContexts, providers, dataRulesProviders)
    {
      myCompletionAdditionalRuleProvider = completionAdditionalRuleProvider;
    }

    protected override IDataContext ExtendDataContext(Lifetime lifetime, IDataContext context)
    {
      var lookupItem = context.GetCurrentLookupItem();
      if (lookupItem == null)
        return base.ExtendDataContext(lifetime, context);

      var dataRules = myCompletionAdditionalRuleProvider.GetDataRules(lookupItem);
      // The clone is tied to the given lifetime, so the extra rules apply only for that lifetime.
      return DataContexts.CloneWithAdditionalDataRules(lifetime, context, dataRules);
    }
  }
}
