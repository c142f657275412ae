/*
 * Tracks whether the solution's test projects need building, so the test tree can explain why it
 * is empty. At construction it starts as not ready and build-needed. It then schedules an
 * initialization during solution load that checks whether any project output file is missing.
 * Separately, every successful full build queues a reset of BuildIsNeeded to false on the main
 * thread. GetRelevantEmptyTreeReason reads both properties, so callers get NeedToBuild only after
 * initialization has run and a build is still thought to be needed.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features.SolutionBuilders;
using JetBrains.ProjectModel.Tasks;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.UnitTesting
{
  [SolutionComponent]
  public class RiderUnitTestBuildWatcher
  {
    [NotNull] private readonly IShellLocks myLocks;
    [NotNull] private readonly ISolution mySolution;
    [NotNull] public Property<bool> IsReady { get; }
    [NotNull] public Property<bool> BuildIsNeeded { get; }

    public RiderUnitTestBuildWatcher(Lifetime lifetime, [NotNull] IShellLocks locks, [NotNull] ISolution solution,
      [NotNull] ISolutionBuilder solutionBuilder, [NotNull] ISolutionLoadTasksScheduler solutionLoadTasksScheduler)
    {
      myLocks = locks;
      mySolution = solution;

      // Defaults to true, so until initialization or a successful build runs, a build is assumed
      // to be needed.
      BuildIsNeeded = new Property<bool>(lifetime, "RiderUnitTestBuildWatcher::BuildIsNeeded", true);
      IsReady = new Property<bool>(lifetime, "RiderUnitTestBuildWatcher::IsReady", false);

      // If build seems successful, assume we won't need another build
      solutionBuilder.RunningRequest.ForEachValue_NotNull(lifetime,
        (sessionLifetime, session) =>
        {
          // Partial builds are ignored because they cannot prove every output exists.
          if (session.BuildAllProjects || session.BuildWholeSolution)
          {
            session.State.ForEachValue(lifetime, (stateLifetime, state) =>
            {
              // Only a completed run with no errors and no cancellation counts; the update is
              // queued through the locks so the property changes on the main thread, as Initialize
              // does.
              if (state.HasFlag(BuildRunState.Completed) && !session.HasErrors.Value && !session.HasCancelled.Value)
                locks.Queue(lifetime, "RiderUnitTestBuildWatcher::BuildIsNeeded.SetValue(false)",
                  () => BuildIsNeeded.SetValue(false));
            });
          }
        });

      // Initialization is deferred to the highlighting-update load phase and then queued again
      // onto the main thread, which Initialize asserts.
      solutionLoadTasksScheduler.EnqueueTask(new SolutionLoadTask("RiderUnitTestBuildWatcher::Initialization", SolutionLoadTaskKinds.UpdateHighlightings,
        () => { locks.Queue(lifetime, "RiderUnitTestBuildWatcher::Initialization::Main", Initialize); }));
    }

    private void Initialize()
    {
      myLocks.AssertMainThread();

      ICollection<IProject> projects;
      // The project list is read under the read lock; the file existence checks run after the lock
      // is released.
      using (myLocks.UsingReadLock())
        projects = mySolution.GetAllProjects();
      // A single missing output among all projects and target frameworks is enough to require a
      // build; with no projects this is false.
      var atLeastSomethingIsMissing =
        projects.SelectMany(GetOutputFilePaths).Any(outputPath => !outputPath.ExistsFile);
      BuildIsNeeded.SetValue(atLeastSomethingIsMissing);
      IsReady.SetValue(true);
    }

    public RdUnitTestEmptyReason GetRelevantEmptyTreeReason()
    {
      // Before initialization the state is not known, so no specific reason is reported.
      if (!IsReady.Value)
        return RdUnitTestEmptyReason.Unknown;

      if (!BuildIsNeeded.Value)
        return RdUnitTestEmptyReason.Unknown;

      return RdUnitTestEmptyReason.NeedToBuild;
    }

    [NotNull]
    private static IEnumerable<FileSystemPath> GetOutputFilePaths(IProject project)
    {
      // Each target framework yields its own output path; empty paths are dropped so frameworks
      // without an output do not count as missing.
      return project.TargetFrameworkIds.Select(t => project.GetOutputFilePath(t).ToNativeFileSystemPath())
        .Where(path => !path.IsEmpty);
    }
  }
}
