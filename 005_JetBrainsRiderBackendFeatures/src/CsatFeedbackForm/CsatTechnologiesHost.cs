/*
 * Serves the solution's CSAT technology data through its protocol model. Requests for the
 * technology list are forwarded asynchronously to the technology provider. The encoded
 * technologies are computed once at construction and published as the solution flags.
 */
using JetBrains.Application.Parts;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Feature.Services.FeaturesStatistics;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Rd.Tasks;
using JetBrains.Rd.Base;

namespace JetBrains.Rider.Backend.Features.CsatFeedbackForm;

[SolutionComponent(Instantiation.ContainerAsyncPrimaryThread)]
public class CsatTechnologiesHost
{
  private readonly CsatTechnologiesModel myModel;

  public CsatTechnologiesHost(Lifetime lifetime, ISolution solution, SolutionTechnologyProvider solutionTechnologyProvider)
  {
    myModel = solution.GetProtocolSolution().GetCsatTechnologiesModel();

    myModel.GetCsatTechnologies.SetAsync((lt, _) => solutionTechnologyProvider.GetCsatTechnologies(lt));

    ComputeAndSetSolutionFlags(lifetime, solutionTechnologyProvider);
  }

  private void ComputeAndSetSolutionFlags(Lifetime lifetime, SolutionTechnologyProvider provider)
  {
    provider.GetEncodedTechnologies(lifetime)
      .ContinueWith(task =>
      {
        // A faulted or canceled computation, or one finishing after the lifetime ended, leaves
        // SolutionFlags unset; the continuation runs on the completing thread.
        if (task.Status == TaskStatus.RanToCompletion && lifetime.IsAlive)
        {
          myModel.SolutionFlags.Set(task.Result);
        }
      }, TaskContinuationOptions.ExecuteSynchronously);
  }
}
