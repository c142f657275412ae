/*
 * Puts the rename highlighter id into the action data context. For an AiInsightTimestampModel it
 * returns one rule that maps RENAME_HIGHLIGHTER_ID to the model's HighlighterId wrapped in Boxed.
 * Any other timestamp model contributes no rules.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.DataContext;
using JetBrains.Application.Parts;
using JetBrains.RdBackend.Common.Features.Actions.AsyncActions.DataRules.Providers;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.dataStructures;

namespace JetBrains.Rider.Backend.Features.AI.Next.InplaceSuggestions.Action;

[ShellComponent(Instantiation.ContainerSyncAnyThreadUnsafe)]
public class RiderRenameHighlighterDataConstant : IRiderBackendActionTimestampDataRuleProvider
{
  [NotNull]
  public static readonly DataConstant<Boxed<long>> RENAME_HIGHLIGHTER_ID = new DataConstant<Boxed<long>>("RenameHighlighterId");

  public IEnumerable<IDataRule> GetDataRules(ActionTimestampModel timestampModel)
  {
    if (timestampModel is not AiInsightTimestampModel aiInsightModel)
      return EmptyList<IDataRule>.Instance;

    return [new DataRule<Boxed<long>>("AIRenameHighlighterId", RENAME_HIGHLIGHTER_ID, new Boxed<long>(aiInsightModel.HighlighterId))];
  }
}
