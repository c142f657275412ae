// Stand-in for the vendor platform's ISolutionBuilderEventNavigationProvider: shows a build event of a
// build request (the IDE's view of the build's log); true when it handled the navigation itself.
using JetBrains.Platform.BuildEvents;

namespace JetBrains.ProjectModel.Features.SolutionBuilders
{
  public interface ISolutionBuilderEventNavigationProvider
  {
    bool Navigate(SolutionBuilderRequest request, BuildEventReference buildEventReference, IProject project);
  }
}
