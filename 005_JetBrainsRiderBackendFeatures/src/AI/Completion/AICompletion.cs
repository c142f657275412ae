/*
 * Registers two async handlers on the current solution's AI completion model. The first builds an
 * AI completion request: the provider returns code sets containing a placeholder, the caret file's
 * set is split around it, and the other sets become context declarations. The second runs
 * generated code back through a completion session to check it. Both run inside
 * psiFiles.CommitWithRetryBackgroundRead, each building a data context from the request's own.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using JetBrains.Application.DataContext;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Actions.Backend;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.AI.CodeCompletion;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.AI.Completion;

[SolutionComponent]
public class AICompletion 
{
  /// <summary>
  /// Marker passed to TryCreateCompletionCodeSet and then searched for in the returned code; the
  /// prompt texts name it so the answer targets that same spot.
  /// </summary>
  private const string PlaceHolder = "<INSERT_CODE_HERE>";
  public AICompletion(SolutionModel solutionModel,CodeCompletionProvider completionProvider, IPsiFiles psiFiles)
  {
    var model = solutionModel.GetCurrentSolution().GetAICompletionModel();
    model.GetCompletionRequestParameters.SetAsync(async (lt, args) =>
    {
      return await psiFiles.CommitWithRetryBackgroundRead(lt, () =>
      {
        IDataContext dataContext = MelbeTra.Resources.Shell.Shell.Instance.GetComponent<RdDataContextFactory>().CreateDataContextFrom(lt, args.DataContext);

        {
          // IsDirectCall picks both the event type here and the question wording below; a failed
          // provider call yields null.
          if (!completionProvider.TryCreateCompletionCodeSet(dataContext, PlaceHolder,  args.IsDirectCall ?  CompletionInvocationEventType.DirectlyInInvoke : CompletionInvocationEventType.BackgroundOnCaretMove ,out var codeSets, out var sourceFile))
            return null;

          MelbeTra.Feature.Services.AI.Explain.CodeSet snippetSet;
          try
          {
            // Single throws when none or several code sets belong to the source file; both cases
            // end in a null result.
            snippetSet = codeSets.Single(codeSet => codeSet.PsiSourceFile == sourceFile);
          }
          catch (Exception)
          {
            return null;
          }

          // Every other code set is sent as a context snippet.
          var functionCodeSet = codeSets.Except([snippetSet]);

          // (?s) lets dots span newlines, and the greedy first group splits at the last marker:
          // "a<M>b<M>c" gives before "a<M>b" and after "c".
          var regex = new Regex("(?s)(.*)" + PlaceHolder + "(.*)");
          var match = regex.Match(snippetSet.Code);
          if (!match.Success)
            return null;

          var before = match.Groups[1].Value;
          var after = match.Groups[2].Value;
          // Only the first space-separated word of the language's presentable name is kept.
          var completionPointSnippet = new CompletionPointSnippet(before, after, PlaceHolder, snippetSet.PsiSourceFile.LanguageType.PresentableName.Split(' ').First(), snippetSet.PsiSourceFile.GetLocation().FullPath);

          return new CompletionRequestParameters("Consider the following declarations:", args.IsDirectCall ? "What do you think should something be inserted instead of " + PlaceHolder + "?" : "What do you think, should something be inserted instead of " + PlaceHolder + " in the function below or function is already ok?", "If some code should be inserted then answer with new code to insert at the position " + PlaceHolder + ".\nDon't generate the whole function definition.", completionPointSnippet,
            functionCodeSet.Select(codeSet => new Snippet(codeSet.Code, codeSet.PsiSourceFile.LanguageType.PresentableName.Split(' ').First(), codeSet.PsiSourceFile.GetLocation().FullPath)).ToList());
        }
      });
    });

    model.CheckAndFormatCode.SetAsync(async (lt, args) =>
    {
      {
        return await psiFiles.CommitWithRetryBackgroundRead(lt, () =>
        {
          IDataContext dataContext = MelbeTra.Resources.Shell.Shell.Instance.GetComponent<RdDataContextFactory>()
            .CreateDataContextFrom(lt, args.DataContext);

          {
            ICodeCompletionSession? session;
            string languageType;
            // The code is wrapped in a csharp fence before TrySetResponse; NothingToInsert also
            // counts as passing, and && means session is only read after TryComplete succeeds.
            bool responseSet = completionProvider.TryComplete(dataContext, CompletionInvocationEventType.CheckAndFormat, out session, out languageType)
                               && session.TrySetResponse("```csharp " + args.Code + "```") is CompletionResult.Success or CompletionResult.NothingToInsert;

            if (!responseSet)
              return new CheckAndFormatCodeResponse(String.Empty, ResponseCode.CheckFailed);

            // CRLF becomes LF and outer whitespace is trimmed before returning.
            return new CheckAndFormatCodeResponse(session.TextToInsert.Replace("\r\n", "\n").Trim(), ResponseCode.CheckPassed);
          }
        });
      }
    });
  }
}
