// Stand-in for the vendor platform's ISolutionBuilderEventNavigationService: shows an event of a
// build (its file and line, in the IDE) when asked; whether it could be shown.
using JetBrains.Platform.BuildEvents;

namespace JetBrains.ProjectModel.Features.SolutionBuilders
{
  public interface ISolutionBuilderEventNavigationService
  {
    bool Navigate(BuildEventReference buildEvent);
  }
}
