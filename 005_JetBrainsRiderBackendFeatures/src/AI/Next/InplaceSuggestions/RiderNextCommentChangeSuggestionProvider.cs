/*
 * Asks the protocol's AINextModel for a semantic comment-change suggestion and turns its text
 * reply into a CommentChangeSuggestion. GetSuggestionsAsync returns a TaskCompletionSource task at
 * once and queues the request through IThreading. A continuation on the threading scheduler then
 * completes that task. The task is canceled when the lifetime terminates or the request ends
 * neither faulted nor successful.
 */
using System;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.Application.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.Feature.Services.AI.InplaceSuggestions.EditSuggestions;
using JetBrains.MelbeTra.Feature.Services.AI.InplaceSuggestions.EditSuggestions.CommentChange;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.AI.Next.InplaceSuggestions
{
  [SolutionComponent(Instantiation.DemandAnyThreadUnsafe)]
  public class RiderNextCommentChangeSuggestionProvider : RiderNextAISuggestionProviderBase, ICommentChangeSuggestionProvider
  {
    private readonly IThreading myThreading;

    public RiderNextCommentChangeSuggestionProvider([NotNull] ISolution mySolution,
      [NotNull] IThreading myThreading) : base(mySolution)
    {
      this.myThreading = myThreading;
    }

    public Task<CommentChangeSuggestion> GetSuggestionsAsync(JetBrains.Lifetimes.Lifetime lifetime,
      CommentChangeSuggestionContext context)
    {
      var tcs = new TaskCompletionSource<CommentChangeSuggestion>();
      // This cancels the returned task if the lifetime ends first. Because every completion uses a
      // Try* call, only the first outcome takes effect and later ones do nothing.
      lifetime.TryOnTermination(() => { tcs.TrySetCanceled(); });

      myThreading.ExecuteOrQueueEx(lifetime, "RiderNextCommentChangeSuggestionProvider.GetSuggestionsAsync", () =>
      {
        JetBrains.Util.Logging.Logger.Catch(() =>
        {
          AINextModel.SuggestSemanticCommentChange.Start(lifetime,
            new CommentChangeSuggestionRequest(context.TextOld, context.TextNew, context.ContextBefore,
              context.ContextAfter)).AsTask().ContinueWith(task =>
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
                  var anyResponse = task.Result.ModelResponse;
                  // Strips a Markdown code fence. For example, "```json\n[...]\n```" loses its
                  // backticks, then the leading "json" tag, then the leftover whitespace, leaving
                  // "[...]".
                  var json = anyResponse.Trim().Trim('`')
                    .TrimFromStart("json", StringComparison.OrdinalIgnoreCase).Trim();
                  // Logger.Catch logs a failed parse instead of rethrowing it, so malformed JSON
                  // does not reach the catch below.
                  var parsedResponse = JetBrains.Util.Logging.Logger.Catch(() =>
                    Newtonsoft.Json.JsonConvert
                      .DeserializeObject<
                        System.Collections
                          .Generic.List<CommentChangeInfo>>(json));

                  // The comment map from the request context travels with the parsed list, so the
                  // suggestion can be matched back to the original comments.
                  tcs.TrySetResult(new CommentChangeSuggestion(parsedResponse, context.CommentMap));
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
      });
      return tcs.Task;
    }
  }
}
