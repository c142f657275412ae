/*
 * Archives projects. IsApplicable filters projects, CheckProjectConfiguration returns a verdict
 * with a message that may be null, and TryArchiveAsync reports its outcome as an ArchiveResult.
 */
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.ProjectModel;

namespace JetBrains.Rider.Backend.Features.Xamarin.Archives
{
  public interface IProjectArchiver
  {
    bool IsApplicable([NotNull] IProject project);

    bool CheckProjectConfiguration([NotNull] IProject project, [CanBeNull] out string message);

    Task<ArchiveResult> TryArchiveAsync([NotNull] IProject project);

    ProjectArchiveInfo GetInfoFor([NotNull] IProject project);
  }
}
