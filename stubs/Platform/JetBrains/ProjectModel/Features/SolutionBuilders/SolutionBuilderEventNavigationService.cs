// Stand-in for the vendor platform's navigation to a build's events: the IDE that would open the
// event's file is not here, so an event is logged and counts as shown when it has a message.
using JetBrains.Platform.BuildEvents;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.ProjectModel.Features.SolutionBuilders
{
  [SolutionComponent]
  public class SolutionBuilderEventNavigationService : ISolutionBuilderEventNavigationService
  {
    private static readonly ILogger ourLogger = Logger.GetLogger<SolutionBuilderEventNavigationService>();

    public bool Navigate(BuildEventReference buildEvent)
    {
      ourLogger.Info("Navigate to the build event {0}", buildEvent);
      return !string.IsNullOrEmpty(buildEvent?.Message);
    }
  }
}
