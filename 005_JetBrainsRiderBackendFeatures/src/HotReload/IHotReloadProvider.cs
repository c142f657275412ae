/*
 * Declares the per-project queries a hot reload provider answers; only the configuration check
 * hands back a message alongside its result, and the entry point may come back null.
 */
using JetBrains.Annotations;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.HotReload
{
  public interface IHotReloadProvider
  {
    bool IsApplicable([NotNull] IProject project);
    bool CheckConfiguration([NotNull] IProject project, [CanBeNull] out string message);
    [CanBeNull] EntryPointInfo GetEntryPoint([NotNull] IProject project);
    [NotNull] string GetTimeoutDiagnostic([NotNull] IProject project);
  }
}
