/*
 * Keeps the solution model's list of Xamarin.Android NuGet references up to date. On the tracker's
 * initial update it walks every project under a read lock and gathers the installed packages of
 * the Xamarin.Android ones. On later changes it receives only the projects that changed. Both
 * paths go through ProjectsReferencesUpdated, which keeps packages whose ID starts with the
 * prefix, pairs them with the project's paths and sends the whole batch to the model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.PackageManagement;
using JetBrains.ProjectModel.NuGet.Packaging;
using JetBrains.RdBackend.Common.Features.ProjectModel.RunnableProjectsHost;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.Features.ProjectModel.Xamarin;
using JetBrains.Rider.Model;
using JetBrains.Lifetimes;
using JetBrains.Util;
using ILogger = JetBrains.Util.ILogger;

namespace JetBrains.Rider.Backend.Features.Xamarin
{
  [SolutionComponent]
  public class XamarinAndroidNugetReferencesHost
  {
    private readonly NuGetSolutionManager myNuGetSolutionManager;
    private readonly ILogger myLogger;
    /// <summary>
    /// Null when the solution model has no current solution; updates are then computed but not
    /// sent.
    /// </summary>
    private readonly XamarinAndroidNugetPackagesModel myXamarinAndroidNugetPackagesModel;
    /// <summary>
    /// Matched case-insensitively and includes the trailing dot, so "xamarin.android.support.v7"
    /// matches but "Xamarin.AndroidX.Core" does not.
    /// </summary>
    private const string XamarinAndroidPackagePrefix = "Xamarin.Android.";

    public XamarinAndroidNugetReferencesHost(ISolution solution, SolutionModel solutionModel,
      NuGetPackageReferenceTracker nuGetPackageReferenceTracker, NuGetSolutionManager nuGetSolutionManager,
      Lifetime lifetime, ILogger logger)
    {
      myNuGetSolutionManager = nuGetSolutionManager;
      myLogger = logger;
      myXamarinAndroidNugetPackagesModel = solutionModel.TryGetCurrentSolution()?.GetXamarinAndroidNugetPackagesModel();

      nuGetPackageReferenceTracker.ProjectsUpdatedWithChanges.Advise(lifetime, ProjectsReferencesUpdated);
      // The initial event's payload is ignored, and the state is rebuilt from the solution itself.
      nuGetPackageReferenceTracker.ProjectsUpdatedInitial.Advise(lifetime, _ =>
      {
        using (ReadLockCookie.Create())
          CollectCurrentProjectsReferencesState(solution, nuGetPackageReferenceTracker);
      });
    }

    private void CollectCurrentProjectsReferencesState(ISolution solution,
      NuGetPackageReferenceTracker nuGetPackageReferenceTracker)
    {
      myLogger.Trace("Starting collecting initial packages state for Xamarin.Android packages");
      var nugetProjects = new List<NuGetProjectWithReferences>();
      foreach (var project in solution.GetAllProjects())
      {
        // Filtering here keeps non-Android projects out of the initial batch;
        // ProjectsReferencesUpdated checks again for batches that arrive from change events.
        if (project.IsXamarinAndroid())
        {
          var nuget = myNuGetSolutionManager.IsNuGetIntegratedProject(project);
          nugetProjects.Add(new NuGetProjectWithReferences(project,
            nuGetPackageReferenceTracker.GetInstalledPackages(project).ToArray(), nuget));
        }
      }

      ProjectsReferencesUpdated(nugetProjects);
      myLogger.Trace("Finished collecting initial packages state for Xamarin.Android packages");
    }

    private void ProjectsReferencesUpdated(IEnumerable<NuGetProjectWithReferences> nuGetProjectsWithReferences)
    {
      var allReferences = new List<XamarinAndroidProjectWithReferences>();
      // The third tuple element is discarded, so only the project and its package references feed
      // the model.
      foreach (var (project, packageReferences, _) in nuGetProjectsWithReferences)
      {
        if (project.IsXamarinAndroid())
        {
          // Versions use their normalized string form, and a project with no matching packages
          // still gets an entry with an empty list.
          var references = packageReferences
            .Where(package => package.PackageIdentity.Id.StartsWith(XamarinAndroidPackagePrefix,
              StringComparison.OrdinalIgnoreCase)).Select(reference =>
              new XamarinAndroidReferenceModel(reference.PackageIdentity.Id,
                reference.PackageIdentity.Version.ToNormalizedString())).ToList();

          myLogger.Trace($"Collected Android project references for project {project.Name}:{Environment.NewLine}" +
                         string.Join(Environment.NewLine, references));
          allReferences.Add(new XamarinAndroidProjectWithReferences(
            RunnableProjectFactory.GetProjectFullPath(project), project.ProjectFileLocation.FullPath, references));
        }
      }

      // An empty batch is still sent when no Xamarin.Android projects are present.
      myXamarinAndroidNugetPackagesModel?.NugetPackagesUpdated(allReferences);
    }
  }
}
