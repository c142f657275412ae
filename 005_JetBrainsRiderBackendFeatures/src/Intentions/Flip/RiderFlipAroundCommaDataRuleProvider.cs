/*
 * Turns the flip-around-comma protocol data constant into a backend data rule. When the requested
 * constant is a FlipAroundCommaDataConstant, it returns one rule that binds the flip context key
 * to a context built from the current solution. That context also holds the document looked up by
 * the constant's document id and the constant's comma offset. Any other constant yields no rules,
 * so other providers can answer it.
 */
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.DataContext;
using JetBrains.DocumentModel;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.Rider.Model;
using JetBrains.Platform.RdFramework.Actions.Backend;
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.Rider.Backend.Features.Intentions.Flip;

[ShellComponent]
public class RiderFlipAroundCommaDataRuleProvider : IRdDataRuleProvider
{
  [NotNull]
  private readonly RiderSolutionManager mySolutionManager;

  public RiderFlipAroundCommaDataRuleProvider(RiderSolutionManager solutionManager)
  {
    mySolutionManager = solutionManager;
  }

  public IEnumerable<IDataRule> GetDataRules(RdDataConstant constant)
  {
    if (constant is FlipAroundCommaDataConstant flipAroundCommaDataConstant)
    {
      return new IDataRule[1]
      {
        new DataRule<RiderFlipAroundCommaContext>(
          nameof(RiderFlipAroundCommaContext),
          RiderFlipAroundCommaDataConstants.RIDER_FLIP_AROUND_COMMA_CONTEXT,
          GetFlipAroundCommaContext(flipAroundCommaDataConstant)
        )
      };
    }

    return Enumerable.Empty<IDataRule>();
  }

  private RiderFlipAroundCommaContext GetFlipAroundCommaContext(FlipAroundCommaDataConstant flipDataConstant)
  {
    var solution = mySolutionManager.CurrentSolution;
    IDocument document = null;
    // Gives a null document when there is no open solution or the id matches no document. The
    // action checks for that case.
    document = (solution != null ? solution.GetDocumentHost() : null)?.TryGetDocument(flipDataConstant.DocumentId);

    return new RiderFlipAroundCommaContext(solution, document, flipDataConstant.CommaPsiElementOffset);
  }
}
