// Stand-in for the vendor platform's RefreshFindResulstView: takes the results of a search that runs
// again in the background into its browser's results; when the search ends, they are complete.
using JetBrains.Application.Progress;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Navigation.Descriptors;
using JetBrains.MelbeTra.Feature.Services.Navigation.Requests;
using JetBrains.ProjectModel;

namespace JetBrains.RdBackend.Common.Features.Usages
{
  public class RefreshFindResulstView
  {
    private readonly SearchDescriptor myDescriptor;

    public RefreshFindResulstView(ISolution solution, SearchDescriptor descriptor) { myDescriptor = descriptor; }

    public IProgressIndicator ProcessAsyncResults(LifetimeDefinition searchLifetime, IAsyncSearchResult result)
    {
      searchLifetime.Lifetime.OnTermination(() => myDescriptor.IsUpdatingContent.Value = false);
      return new ProgressIndicator(searchLifetime.Lifetime);
    }
  }
}
