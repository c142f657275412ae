/*
 * Gets the endpoint completion model from the solution's protocol once, at construction. Both
 * completion providers fetch this component from the solution and call the model's
 * GetCompletionItems.
 */
using JetBrains.Collections.Synchronization;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Resources.Models;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.Event.ProjectModelEvents;

namespace JetBrains.Rider.Backend.Features.Microservices.Completion
{
  [SolutionComponent]
  public class RiderFrontendEndpointsCompletionProviderHost
  {
    public RdEndpointsCompletionProvider Provider { get; }

    public RiderFrontendEndpointsCompletionProviderHost(ISolution solution)
    {
      Provider = solution.GetProtocolSolution().GetRdEndpointsCompletionProvider();
    }
  }
}
