/*
 * Returns a build event carrying a new message while keeping every other field. When the message
 * text is unchanged, the same instance comes back rather than a copy.
 */
using JetBrains.Annotations;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.SolutionBuilder
{
  public static class BuildEventEx
  {
    public static BuildEvent ChangeMessage(this BuildEvent buildEvent, [NotNull] string message)
    {
      // Strings compare by value here. Equal text returns the original object, so no new event is
      // allocated.
      if (buildEvent.Message == message)
        return buildEvent;

      return new BuildEvent(buildEvent.Kind, message, buildEvent.Code, buildEvent.ProjectId,
        buildEvent.TargetFramework, buildEvent.FilePath, buildEvent.Line, buildEvent.Column);
    }
  }
}
