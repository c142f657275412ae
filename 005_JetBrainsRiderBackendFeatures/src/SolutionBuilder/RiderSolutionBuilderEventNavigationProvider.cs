/*
 * Sends a build event's navigation to the builder host, using the event's offset in the request's
 * event storage file.
 */
using JetBrains.Platform.BuildEvents;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features.SolutionBuilders;

namespace JetBrains.Rider.Backend.Features.SolutionBuilder
{
  [SolutionComponent]
  public class RiderSolutionBuilderEventNavigationProvider : ISolutionBuilderEventNavigationProvider
  {
    private readonly SolutionBuilderHost myBuilderHost;
    public RiderSolutionBuilderEventNavigationProvider(SolutionBuilderHost builderHost)
    {
      myBuilderHost = builderHost;
    }

    public bool Navigate(SolutionBuilderRequest request, BuildEventReference buildEventReference, IProject project)
    {
      // An offset of -1 means the event has no stored position, so nothing is navigated. Both
      // paths return false.
      if (buildEventReference.Offset == -1)
        return false;

      myBuilderHost.NavigateToEvent(request.EventsStoragePath, buildEventReference.Offset);

      return false;
    }
  }
}
