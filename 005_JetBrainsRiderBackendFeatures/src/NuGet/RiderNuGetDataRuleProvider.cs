/*
 * Answers frontend data requests for NuGet constants with one data rule. The rule resolves, for
 * the selected package id, one project-to-package reference for each target framework of each
 * project that has the package installed. Projects come from the constant's context project id, or
 * from all valid NuGet projects when that id is -1. When the solution or a required component is
 * missing, or no project references the package, the rule yields null rather than an empty array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.DataContext;
using JetBrains.Diagnostics;
using JetBrains.Platform.RdFramework.Actions.Backend;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Assemblies.Impl;
using JetBrains.ProjectModel.NuGet.PackageManagement;
using JetBrains.ProjectModel.NuGet.Packaging;
using JetBrains.ProjectModel.References.Impl;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.Rider.Model;
using JetBrains.TextControl.DataContext;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.NuGet
{
  [ShellComponent]
  public class RiderNuGetDataRuleProvider : IRdDataRuleProvider
  {
    [NotNull]
    private readonly RiderSolutionManager mySolutionOwner;

    public RiderNuGetDataRuleProvider([NotNull] RiderSolutionManager solutionOwner)
    {
      mySolutionOwner = solutionOwner;
    }

    public IEnumerable<IDataRule> GetDataRules(RdDataConstant constant)
    {
      // Constants that are not NuGet constants get no rules here.
      var nuGetConstant = constant as RdNuGetConstant;
      if (nuGetConstant == null)
        return EmptyList<IDataRule>.Instance;

      // The lambda ignores its context and captures the constant, so the lookup runs each time the
      // rule is evaluated.
      return new []
      {
        new DataRule<IProjectToPackageReference[]>("NuGetFrontendToProjectToPackageReferences", RiderNuGetDataConstants.PROJECT_TO_PACKAGE_REFERENCES, context => GetProjectToPackageReferences(nuGetConstant)), 
      };
    }

    private IProjectToPackageReference[] GetProjectToPackageReferences(RdNuGetConstant nuGetConstant)
    {
      var solution = mySolutionOwner.CurrentSolution;
      if (solution is null)
        return null;

      var projectModelViewHost = solution.TryGetComponent<ProjectModelViewHost>();
      if (projectModelViewHost is null)
        return null;

      var nuGetSolutionManager = solution.TryGetComponent<NuGetSolutionManager>();
      if (nuGetSolutionManager is null)
        return null;

      var packageReferenceTracker = solution.TryGetComponent<NuGetPackageReferenceTracker>();
      if (packageReferenceTracker is null)
        return null;


      var projectIds = new List<IProject>();
      // A value of -1 means every valid NuGet project. An id the view host cannot resolve leaves
      // the list empty, so the rule returns null.
      if (nuGetConstant.ContextProjectId == -1)
        projectIds.AddRange(nuGetSolutionManager.GetAllValidNuGetProjects());
      else
      {
        var contextProject = projectModelViewHost.GetItemById<IProject>(nuGetConstant.ContextProjectId);
        if (contextProject != null)
          projectIds.Add(contextProject);
      }

      var packageId = nuGetConstant.SelectedPackageId;
      var result = new List<IProjectToPackageReference>();

      foreach (var project in projectIds)
      {
        // Only the first installed package whose id matches ignoring case is used; its version is
        // taken as originally written.
        var packageReference = packageReferenceTracker.GetInstalledPackages(project).FirstOrDefault(package => package.PackageIdentity.Id.Equals(packageId, StringComparison.OrdinalIgnoreCase));
        if (packageReference != null)
        {
          // One entry is made per target framework. For example, a project targeting net6.0 and
          // net8.0 yields two entries for the same package.
          foreach (var targetFrameworkId in project.TargetFrameworkIds)
          {
            var nugetSpec = new NuGetLegacyReferenceSpecImpl(packageReference.PackageIdentity.Id, packageReference.PackageIdentity.Version.OriginalVersion);
            result.Add(new ProjectToPackageReferenceImpl(project, targetFrameworkId, nugetSpec, solution));
          }
        }
      }

      if (!result.Any())
        return null;

      return result.ToArray();
    }
  }
}
