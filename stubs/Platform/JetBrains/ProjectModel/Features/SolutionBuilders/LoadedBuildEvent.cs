// Stand-in for the vendor platform's loaded build event: its kind, message and where it points.
using JetBrains.Platform.BuildEvents;

namespace JetBrains.ProjectModel.Features.SolutionBuilders
{
  public sealed record LoadedBuildEvent(BuildEventKind Kind, string Message, string FilePath, int? Line, int? Column);
}
