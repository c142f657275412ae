/*
 * Sends a name-suggestion request to the frontend through the chat model's GetNameSuggestions call
 * and returns the reply as a task, logging a warning when the caller's lifetime ends.
 */
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.AI;
using JetBrains.Rider.Model;
using JetBrains.Util;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Rd.Tasks;

namespace JetBrains.Rider.Backend.Features.AI;

public class AINameSuggesionSession : IQuerySession
{
  [NotNull]
  private readonly AIChatModel myChatModel;
  [NotNull]
  private readonly ILogger myLogger;

  public AINameSuggesionSession([NotNull] AIChatModel chatModel, [NotNull] ILogger logger)
  {
    this.myChatModel = chatModel;
    this.myLogger = logger;
  }

  public Task<string> Query(Lifetime lifetime, string request)
  {
    // The callback is tied to the caller's lifetime, so the warning is logged whenever that
    // lifetime terminates, including after a finished query.
    lifetime.OnTermination(() => myLogger.Warn("Name suggestion query was terminated"));
    var getNameSuggestionsParameters = new GetNameSuggestionsParameters(request);
    return myChatModel.GetNameSuggestions.Start(lifetime, getNameSuggestionsParameters).AsTask();
  }
}
