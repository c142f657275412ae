/*
 * Turns a frontend action timestamp into a data rule that carries a flip-around-comma context. The
 * solution component accepts only FlipAroundCommaTimestampModel timestamps and passes their comma
 * offset and document id to the base class. The base class looks up the document through the
 * solution's document host. It then wraps the solution, document and offset in a
 * RiderFlipAroundCommaContext, published under the RIDER_FLIP_AROUND_COMMA_CONTEXT constant.
 */
using System.Collections.Generic;
using JetBrains.Application.DataContext;
using JetBrains.Application.Parts;
using JetBrains.Annotations;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Actions.AsyncActions.DataRules.Providers;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Intentions.Flip;

[SolutionComponent(Instantiation.DemandAnyThreadUnsafe)]
public class RiderFlipAroundCommaTimestampDataRuleProvider : FlipAroundCommaDataRulesProvider,
  IRiderBackendActionTimestampDataRuleProvider
{
  public RiderFlipAroundCommaTimestampDataRuleProvider([NotNull] ISolution solution) : base(solution)
  {
  }

  public IEnumerable<IDataRule> GetDataRules(ActionTimestampModel timestampModel)
  {
    // Any other kind of timestamp model yields an empty sequence of rules.
    if (timestampModel is not FlipAroundCommaTimestampModel flipAroundCommaTimestampModel)
      return [];
    return GetDataRules(flipAroundCommaTimestampModel.CommaPsiElementOffset,
      flipAroundCommaTimestampModel.DocumentId);
  }
}

public abstract class FlipAroundCommaDataRulesProvider
{
  private readonly ISolution mySolution;

  protected FlipAroundCommaDataRulesProvider([NotNull] ISolution solution)
  {
    mySolution = solution;
  }

  protected IEnumerable<IDataRule> GetDataRules(int commaPsiElementOffset, RdDocumentId documentId)
  {
    var flipAroundCommaContext =
      GetFlipAroundCommaContext(documentId, commaPsiElementOffset);

    var dataConstant = RiderFlipAroundCommaDataConstants.RIDER_FLIP_AROUND_COMMA_CONTEXT;

    // The result always holds exactly one rule, named RiderFlipAroundCommaContext.
    return [new DataRule<RiderFlipAroundCommaContext>("RiderFlipAroundCommaContext",
      dataConstant,
      flipAroundCommaContext)];
  }

  
  private RiderFlipAroundCommaContext GetFlipAroundCommaContext(
    RdDocumentId rdDocumentId,
    int commaPsiElementOffset
  )
  {
    // If the document host is missing, the null-conditional call makes document null, and the
    // context is still built with that null.
    var document = 
      (DocumentUtil.GetDocumentHost(mySolution)?.TryGetDocument(rdDocumentId)) 
    ;
    return new RiderFlipAroundCommaContext(mySolution, document, commaPsiElementOffset);
  }
}
