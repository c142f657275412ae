#nullable enable
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.MsBuild.Extensions;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.ProjectModel.Xamarin
{
  /// <summary>
  /// We should mark MAUI child projects as submodel projects.
  /// The reason is when we open MAUI project in Rider,
  /// we reload project files that are not main MAUI project with <c>null</c> solution project mark.
  /// Rider doesn't show these projects and becomes stuck, trying to reload them again and again.
  /// </summary>
  [SolutionInstanceComponent(Instantiation.ContainerAsyncPrimaryThread)]
  public class MauiPlatformServiceInRider : MauiPlatformServiceFromMsBuild
  {
    /// <summary>
    /// Kept so the queued read-lock action is dropped if the solution closes before it runs.
    /// </summary>
    private Lifetime _solutionLifetime;
    private ISolution _solution;

    public MauiPlatformServiceInRider(Lifetime lifetime, [NotNull] ILogger logger, ISolution solution) : base(logger)
    {
      _solutionLifetime = lifetime;
      _solution = solution;
    }

    protected override void OnPlatformFoldersChanged(IProjectMark projectMark,
      HashSet<VirtualFileSystemPath> platformFolders)
    {
      // Runs under a read lock, now if possible, otherwise queued.
      _solution.Locks.ExecuteOrQueueReadLock(_solutionLifetime, "Update MAUI platform folders", () =>
      {
        var reloadDescriptor =
          _solution.ProjectModelSynchronizer.CreateReloadDescriptorBy(projectMark);
        // This is a snapshot, because the loop below removes from and adds to
        // ChildrenProjectMarks. Enumerating that collection directly while changing it would
        // throw.
        var childProjectMarks = reloadDescriptor.ChildrenProjectMarks.ToHashSet();
        foreach (var childProjectMark in childProjectMarks)
        {
          // Keeps the child's Primary and Name and uses "" when Name is null.
          var subModelProjectMark =
            new SubModelProjectMark(_solution, Classifier, childProjectMark.Primary, childProjectMark.Name ?? "");
          reloadDescriptor.ChildrenProjectMarks.Remove(childProjectMark);
          reloadDescriptor.ChildrenProjectMarks.Add(subModelProjectMark);
        }

        _solution.ProjectModelSynchronizer.UpdateProject(reloadDescriptor);
      });
    }
  }
}
