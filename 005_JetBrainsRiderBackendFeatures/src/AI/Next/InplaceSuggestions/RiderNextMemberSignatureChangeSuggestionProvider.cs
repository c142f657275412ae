/*
 * Requests member rename and XML doc update suggestions from the protocol's AINextModel after a
 * member's implementation changes. Both methods send the same
 * OnMemberImplementationChangeSuggestionsRequest, built from the old name, the signature, and the
 * changed text with its surrounding context. Each returns a TaskCompletionSource task immediately
 * and queues the model call through IThreading. The reply is parsed in a continuation on the
 * threading scheduler. Lifetime termination, or a request that is neither faulted nor successful,
 * cancels the task, while request or parsing failures fault it.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.Application.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.Feature.Services.AI.InplaceSuggestions.EditSuggestions.MemberSignatureChange;
using JetBrains.MelbeTra.Feature.Services.AI.Suggestions;
using JetBrains.MelbeTra.Psi.Naming;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Extension;

namespace JetBrains.Rider.Backend.Features.AI.Next.InplaceSuggestions
{
  [SolutionComponent(Instantiation.DemandAnyThreadSafe)]
  public class RiderNextMemberSignatureChangeSuggestionProvider : RiderNextAISuggestionProviderBase, IMemberSignatureChangeSuggestionProvider
  {
    private readonly IThreading myThreading;
    private readonly NamingManager myNamingManager;

    public RiderNextMemberSignatureChangeSuggestionProvider([NotNull] ISolution mySolution,
      [NotNull] IThreading myThreading,
      [NotNull] NamingManager myNamingManager) : base(mySolution)
    {
      this.myThreading = myThreading;
      this.myNamingManager = myNamingManager;
    }

    /// <summary>
    /// When the reply is blank, this falls back to a single suggestion equal to the old name, so a
    /// no-change answer still yields a one-element list. Otherwise the names come from
    /// LLMNamingSuggestionParsingUtil, shaped by the context's language, element kind and naming
    /// policy.
    /// </summary>
    public Task<MemberRenameSuggestion> GetRenameSuggestionAsync(JetBrains.Lifetimes.Lifetime lifetime, MemberRenameSuggestionContext context)
    {
      var tcs = new TaskCompletionSource<MemberRenameSuggestion>();
      lifetime.TryOnTermination(() => { tcs.TrySetCanceled(); });

      myThreading.ExecuteOrQueueEx(lifetime, "RiderNextMemberRenameSuggestionProvider.GetSuggestionsAsync", () =>
      {
        AINextModel.MemberRename.Start(lifetime, new OnMemberImplementationChangeSuggestionsRequest(context.OldName,
            context.Signature,
            context.Change.TextOld,
            context.Change.TextNew,
            context.Change.ContextBefore,
            context.Change.ContextAfter)).AsTask().ContinueWith(task =>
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
                if (string.IsNullOrWhiteSpace(task.Result.ModelResponse))
                {
                  tcs.TrySetResult(new MemberRenameSuggestion { NewNameSuggestions = new List<string> { context.OldName } });
                }
                else if (task.Result.ModelResponse.Contains("NO CHANGE", StringComparison.OrdinalIgnoreCase))
                {
                  // The check is a case-insensitive substring test, so a reply such as "No change
                  // needed here" also keeps the old name.
                  tcs.TrySetResult(new MemberRenameSuggestion { NewNameSuggestions = new List<string> { context.OldName } });
                }
                else
                {
                  // The raw reply goes to the parser without the code-fence stripping that the
                  // JSON replies in this class receive.
                  var possibleNames =
                    LLMNamingSuggestionParsingUtil.ParseAndRenderNameSuggestions(task.Result.ModelResponse,
                      myNamingManager, context.Language,
                      context.SourceFile, context.ElementKind, context.NamingPolicy);
                  tcs.TrySetResult(new MemberRenameSuggestion { NewNameSuggestions = possibleNames });
                }
              }
              catch (Exception e)
              {
                // Any parsing error is logged and also faults the returned task, rather than
                // producing an empty suggestion.
                JetBrains.Util.Logging.Logger.LogException(e);
                tcs.TrySetException(e);
              }
            }
            else
              tcs.TrySetCanceled();
          }, lifetime, TaskContinuationOptions.None,
          myThreading.Tasks.Scheduler);
      });
      return tcs.Task;
    }

    /// <summary>
    /// Documentation = null signals that no update is suggested. That happens for a blank reply, or
    /// when the parsed reply carries no Documentation value. Otherwise the documentation is
    /// filtered down to its /// lines.
    /// </summary>
    public Task<XmlDocUpdateSuggestion> GetXmlDocUpdateSuggestionAsync(JetBrains.Lifetimes.Lifetime lifetime, MemberRenameSuggestionContext context)
    {
      var tcs = new TaskCompletionSource<XmlDocUpdateSuggestion>();
      lifetime.TryOnTermination(() => { tcs.TrySetCanceled(); });

      myThreading.ExecuteOrQueueEx(lifetime, "RiderNextMemberSignatureChangeSuggestionProvider.GetXmlDocUpdateSuggestionAsync", () =>
      {
        // Uses the XmlDocUpdate call, with the same request shape that MemberRename sends.
        AINextModel.XmlDocUpdate.Start(lifetime, new OnMemberImplementationChangeSuggestionsRequest(context.OldName,
            context.Signature,
            context.Change.TextOld,
            context.Change.TextNew,
            context.Change.ContextBefore,
            context.Change.ContextAfter)).AsTask().ContinueWith(task =>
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
                if (string.IsNullOrWhiteSpace(anyResponse))
                {
                  tcs.TrySetResult(new XmlDocUpdateSuggestion { Documentation = null });
                }
                else
                {
                  // Uses the same fence stripping as the comment-change provider. For example,
                  // "```json {...} ```" becomes "{...}" after the backticks, the "json" tag and
                  // the surrounding spaces are removed.
                  var json = anyResponse.Trim().Trim('`').TrimFromStart("json", StringComparison.OrdinalIgnoreCase).Trim();
                  // Logger.Catch logs a parse exception instead of letting it reach the catch
                  // below. A null result then falls into the null-documentation branch.
                  var parsedResponse = JetBrains.Util.Logging.Logger.Catch(() =>
                    Newtonsoft.Json.JsonConvert.DeserializeObject<XmlDocUpdateSuggestion>(json));

                  if (parsedResponse?.Documentation == null)
                    tcs.TrySetResult(new XmlDocUpdateSuggestion { Documentation = null });
                  else
                  {
                    // Blanks every line whose first non-blank text is not "///", keeping only
                    // doc-comment lines; e.g. "/// <summary>" stays, "public void M()" becomes
                    // empty. The line breaks themselves are left in place.
                    var updatedDocumentation = Regex.Replace(parsedResponse.Documentation, "^\\s*(?=\\S)(?!///).*?$", string.Empty, RegexOptions.Multiline | RegexOptions.Compiled);
                    // Blanked lines stay as empty lines. The resulting text can therefore hold
                    // empty lines where non-doc text used to be.
                    tcs.TrySetResult(new XmlDocUpdateSuggestion { Documentation = updatedDocumentation });
                  }
                }
              }
              catch (Exception e)
              {
                JetBrains.Util.Logging.Logger.LogException(e);
                tcs.TrySetException(e);
              }
            }
            else
              tcs.TrySetCanceled();
          }, lifetime, TaskContinuationOptions.None,
          myThreading.Tasks.Scheduler);
      });
      return tcs.Task;
    }
  }
}
