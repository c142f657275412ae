/*
 * Gives each AI suggestion provider the solution's AINextModel, taken from the protocol layer.
 * IsAvailable reports the model's InsightsEnabled flag. AddNextStep registers a hint with the
 * model and connects the returned step's Execute call to a local callback.
 */
using System;
using JetBrains.Annotations;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.AI.InplaceSuggestions;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.AI.Next.InplaceSuggestions
{
  public class RiderNextAISuggestionProviderBase
  {
    public RiderNextAISuggestionProviderBase([NotNull] ISolution mySolution)
    {
      AINextModel = mySolution.GetProtocolSolution().GetAINextModel();
    }

    [NotNull]
    protected AINextModel AINextModel { get; }

    public bool IsAvailable()
    {
      return AINextModel.InsightsEnabled.Value;
    }

    public void AddNextStep(JetBrains.Lifetimes.Lifetime lifetime, string hint, System.Action execute)
    {
      // The Execute handler is attached only when the AddNextStepToAskAI call delivers its result.
      // Each time the step runs, the callback runs synchronously and the call answers with Unit.
      AINextModel.AddNextStepToAskAI.Start(lifetime, hint).Result.Advise(lifetime, result =>
      {
        result.Result.Execute.SetAsync((lt, _) =>
        {
          execute();
          return System.Threading.Tasks.Task.FromResult(JetBrains.Core.Unit.Instance);
        });
      });
    }
  }
}
