/*
 * Answers the AI chat model's FindUsages call by turning a query string into a symbol and
 * returning that symbol's usages as text. Inside a committed background read, it searches symbols
 * of every kind for the query and keeps only the first match's CLR name. It then asks the usages
 * service for occurrences and renders each one through ToModel. If no occurrences come back, it
 * returns a one-item list holding the result's comment, or an empty string.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Parts;
using JetBrains.Collections.Viewable;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.AI.Functions.Symbols;
using JetBrains.MelbeTra.Feature.Services.ChatContexts.Usages;
using JetBrains.MelbeTra.Psi;
using JetBrains.Rider.Model;
using JetBrains.Rd.Tasks;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.AI.Chat;

[SolutionComponent(Instantiation.DemandAnyThreadSafe)]
public class AiFindUsagesService
{
  public AiFindUsagesService(ISolution solution, SolutionModel solutionModel, SymbolUsagesService symbolUsagesService,
    SymbolSearchService symbolSearchService)
  {
    var aiModel = solutionModel.GetCurrentSolution().GetAIChatModel();

    aiModel.FindUsages.SetAsync(async (lt, args) =>
    {
      // The lambda is itself async, so the read helper yields a task of a task; the double await
      // unwraps both to the list.
      return await await solution.GetPsiServices().Files.CommitWithRetryBackgroundRead(lt, async () =>
      {
        var (occurences, _) = await symbolSearchService.SearchSymbols(lt, CodeEntityKind.ALL,
          new List<string>
          {
            args.Query
          });
        
        // Take(1) narrows the search to the first match only; with no match the usages lookup gets
        // an empty list.
        var entityOccurenceCLRNames =
          occurences.Occurrences.Select(x => x.CLRName).Take(1).ToIReadOnlyList();

        var result = await symbolUsagesService.FindUsages(lt, entityOccurenceCLRNames);

        if (result.Result?.Occurrences != null)
        {
          return result.Result.Occurrences.Select(ToModel).ToList();
        }
        
        //See the raw response instead of crash in case of nothing is returned from the RPC
        return [ result.Result?.Comment ?? string.Empty ];
      });
    });
  }

  private string ToModel(SymbolUsageOccurrence arg)
  {
    // Occurrences that supply their own presentation skip the default text layout below.
    if (arg is ISymbolUsageOccurrenceWithCustomPresentation presentation)
    {
      return presentation.PresentToModel();
    }

    // For path /src/A.cs and line "Foo();" this yields "File: /src/A.cs", then ";Usage:", then
    // "Foo();" inside a fenced block.
    return "File: " + arg.AbsoluteFilePath + "\n;Usage:\n```\n" + arg.Line + "\n```\n";
  }

}
