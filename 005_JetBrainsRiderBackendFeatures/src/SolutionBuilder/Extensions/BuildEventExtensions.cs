/*
 * Returns a build event with a replaced message, keeping every other field and reusing the same
 * instance when nothing changes.
 */
using JetBrains.Annotations;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.SolutionBuilder.Extensions
{
  internal static class BuildEventExtensions
  {
    [NotNull]
    public static BuildEvent WithMessage([NotNull] this BuildEvent buildEvent, [CanBeNull] string message)
    {
      // Strings compare by value here, so an equal message returns the original object.
      if (buildEvent.Message == message)
        return buildEvent;
      return new BuildEvent(buildEvent.Kind, message, buildEvent.Code, buildEvent.ProjectId,
        buildEvent.TargetFramework, buildEvent.FilePath, buildEvent.Line, buildEvent.Column);
    }
  }
}
