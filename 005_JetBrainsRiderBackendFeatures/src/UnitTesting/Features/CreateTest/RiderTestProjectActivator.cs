/*
 * Adds an existing project file to the open solution when test generation needs a test project,
 * and returns a reference to the resulting project. Create runs AddProjectByPath as a main-thread
 * read, wraps the IProject in a ProjectReference under a read lock, fails after one minute, and is
 * cancelled through the caller's token. AddProjectByPath reads the file's project descriptor and
 * adds it under the parent project's mark inside a solution modification.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.Components;
using JetBrains.Application.Threading;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel.ProjectTemplates.MsBuild;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.MelbeTra.UnitTestFramework.Common.Extensions;
using JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.Collections;

namespace JetBrains.Rider.Backend.Features.UnitTesting.Features.CreateTest
{
  [SolutionComponent]
  internal class RiderTestProjectActivator : NoopTestProjectActivator
  {
    private readonly Lifetime myLifetime;
    [NotNull] private readonly IShellLocks myLocks;
    [NotNull] private readonly ISolution mySolution;
    [NotNull] private readonly MsBuildProjectReader myProjectReader;
    [NotNull] private readonly ISolutionHost mySolutionHost;

    public RiderTestProjectActivator(Lifetime lifetime, [NotNull] IShellLocks locks, [NotNull] ISolution solution,
      [NotNull] MsBuildProjectReader projectReader)
    {
      myLifetime = lifetime;
      myLocks = locks.NotNull(nameof(locks));
      mySolution = solution.NotNull(nameof(solution));
      myProjectReader = projectReader;
      // The solution host is resolved once from the solution's projects host container and reused
      // for every addition.
      mySolutionHost = solution.ProjectsHostContainer().GetComponent<ISolutionHost>();
    }

    public override Task<IProjectReference> Create(ITestClassGenerationContext ctx, VirtualFileSystemPath projectFile,
      IProjectFolder parentFolder, CancellationToken ct)
    {
      // The chain runs in this order: add the project, wrap it under a read lock, throw if the
      // whole chain takes over one minute, and cancel if ct is signalled.
      return myLocks.StartMainRead(myLifetime, () =>
            AddProjectByPath(projectFile, parentFolder as IProject))
        .Select(t => ReadLockCookie.Execute(() => (IProjectReference) new ProjectReference(t)))
        .ThrowAfter(1.Minute(), timeout => new Exception($"Could not create project in {timeout}"))
        .CancelIf(ct);
    }

    private IProject AddProjectByPath(VirtualFileSystemPath projectFile, IProject parentProject)
    {
      IProjectMark testProjectMark = null;

      // Exactly one descriptor is expected for the one path. NotNull throws with the quoted
      // expression as its message if the result is null.
      var descriptor =
        myProjectReader.ReadProjectDefinitionDescriptors(new[] {projectFile}).SingleItem()
          .NotNull("myProjectReader.ReadProjectDefinitionDescriptors(new[] { projectFile }).SingleItem()");
      var parentMark = parentProject.GetProjectMark();
      // The callback stores the new project's mark in the captured local, which is read right
      // after the modification call returns.
      mySolution.InvokeSolutionModification(() => { testProjectMark = mySolutionHost.AddProject(descriptor, parentMark); });

      // Resolves the mark back to the IProject instance in this solution.
      return testProjectMark.GetProjectByMark(mySolution);
    }
  }
}
