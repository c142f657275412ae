/*
 * Asks the protocol's AINextModel for new names for a symbol whose initializer was edited, and
 * returns them as a list. GetSuggestionsAsync returns a TaskCompletionSource task right away and
 * queues the request through IThreading. A continuation on the threading scheduler completes the
 * task. Lifetime termination cancels it, and request or parsing failures fault it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.Application.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.Feature.Services.AI.InplaceSuggestions.EditSuggestions.SemanticRename;
using JetBrains.MelbeTra.Feature.Services.AI.Suggestions;
using JetBrains.MelbeTra.Psi.Naming;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.AI.Next.InplaceSuggestions
{
  [SolutionComponent(Instantiation.DemandAnyThreadSafe)]
  public class RiderNextSemanticRenameSuggestionProvider : RiderNextAISuggestionProviderBase, ISemanticRenameSuggestionProvider
  {
    private readonly IThreading myThreading;
    private readonly NamingManager myNamingManager;

    public RiderNextSemanticRenameSuggestionProvider([NotNull] ISolution mySolution,
      [NotNull] IThreading myThreading,
      [NotNull] NamingManager myNamingManager) : base(mySolution)
    {
      this.myThreading = myThreading;
      this.myNamingManager = myNamingManager;
    }

    public Task<IList<string>> GetSuggestionsAsync(JetBrains.Lifetimes.Lifetime lifetime,
      SemanticRenameState context)
    {
      var tcs = new TaskCompletionSource<IList<string>>();
      lifetime.TryOnTermination(() => { tcs.TrySetCanceled(); });

      myThreading.ExecuteOrQueueEx(lifetime, "RiderNextSemanticRenameSuggestionProvider.GetSuggestionsAsync", () =>
      {
        // DeclarationFormat is a composite format string whose {0} receives an initializer. The
        // request therefore carries both the bare initializers and the full declarations. For
        // example, the format "var x = {0};" with initializer "42" gives "var x = 42;".
        AINextModel.SuggestSemanticRename.Start(lifetime,
          new RenameSuggestionRequest(context.OldName, context.OldInitializer, context.NewInitializer,
            string.Format(context.DeclarationFormat, context.OldInitializer),
            string.Format(context.DeclarationFormat, context.NewInitializer))).AsTask().ContinueWith(
          task =>
          {
            if (task.IsFaulted)
            {
              tcs.TrySetException(task.Exception);
              return;
            }

            if (task.IsCompletedSuccessfully)
            {
              try
              {
                // The reply's Result field is parsed directly, with no blank-reply or "NO CHANGE"
                // fallback, so an empty reply is left entirely to the parser.
                var possibleNames =
                  LLMNamingSuggestionParsingUtil.ParseAndRenderNameSuggestions(task.Result.Result,
                    myNamingManager, context.Language,
                    context.SourceFile, context.ElementKind, context.NamingPolicy);
                tcs.TrySetResult(possibleNames);
              }
              catch (Exception e)
              {
                JetBrains.Util.Logging.Logger.LogException(e);
                tcs.TrySetException(e);
              }
            }
            else
              tcs.TrySetCanceled();
          }, lifetime, TaskContinuationOptions.None, myThreading.Tasks.Scheduler);
      });
      return tcs.Task;
    }
  }
}
