/*
 * Copies a package that one project uses into every other NuGet project in the solution, or with
 * WhatIf only shows the planned actions. ProcessRecordCoreAsync first checks the solution state,
 * then fills the shared Context in order: feeds, the selected project, the prerelease flag, and
 * the projects to sync. GetProjectsToSyncAsync and GetPackageIdentity both read Context.Project,
 * so they must run after it is set. SyncPackagesAsync installs the same resolved identity into
 * each project with one set of install arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.ProjectManagement;
using JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets.ProcessingSession;
using JetBrains.Rider.PMC.Plugin.NuGet.Util;
using JetBrains.Rider.PMC.Plugin.Protocol;
using NuGet;
using NuGet.PackageManagement;
using NuGet.ProjectManagement;
using NuGet.Resolver;
using NuGet.Versioning;

namespace JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets.Processors
{
  [SolutionComponent(Instantiation.DemandAnyThreadUnsafe)]
  public class SyncPackageProcessor : RdCmdletProcessor<SyncPackageProcessingContext>
  {
    private readonly NuGetCmdletService myNuGetCmdletService;
    private readonly CmdletNuGetOperationService myNuGetOperationService;
    private readonly PMCNuGetSolutionManager myNuGetSolutionManager;

    public SyncPackageProcessor(NuGetCmdletService nuGetCmdletService, CmdletNuGetOperationService nuGetOperationService, PMCNuGetSolutionManager nuGetSolutionManager)
    {
      myNuGetCmdletService = nuGetCmdletService;
      myNuGetOperationService = nuGetOperationService;
      myNuGetSolutionManager = nuGetSolutionManager;
    }

    protected override async Task ProcessRecordCoreAsync()
    {
      myNuGetCmdletService.CheckSolutionState();
      Context.Feeds = await myNuGetCmdletService.GetSelectedNuGetFeedsAndInvalidateCredentialsAsync(Context.InputData.Source, Context.SelectedItemProvider, Session, Lifetime);
      Context.Project = await myNuGetCmdletService.GetSelectedProjectAsync(Context.InputData.ProjectName, Context.Operations, Context.SelectedItemProvider, Context.Lifetime);
      // This value is only a starting point; it can be switched on below when the resolved version
      // is itself a prerelease.
      Context.AllowPrerelease = Context.InputData.IncludePrerelease;
      Context.ProjectsToSync = await GetProjectsToSyncAsync();

      var packageIdentity = await GetPackageIdentity();

      // The empty check comes before the null check, so when no other projects exist the user
      // never learns whether the package was found.
      if (Context.ProjectsToSync.IsEmpty())
      {
        Session.WriteMessage(Model.PowerShell.RdMessageLevel.Info, "There are no other projects to sync the package '" + Context.InputData.Id + "'.");
      }
      else if (packageIdentity == null)
      {
        Session.WriteMessage(Model.PowerShell.RdMessageLevel.Info, $"'{Context.InputData.Id}' was not found in project '{myNuGetSolutionManager.GetUniqueNameOrName(Context.Project)}'. Sync failed.");
      }
      else
      {
        // Installing the exact version the source project uses must be allowed even without
        // IncludePrerelease; for example, version 2.0.0-beta sets the flag to true.
        Context.AllowPrerelease |= ((SemanticVersion) packageIdentity.Version).IsPrerelease;
        await SyncPackagesAsync(packageIdentity);
      }
    }

    private async Task<List<NuGetProject>> GetProjectsToSyncAsync()
    {
      var selectedProjectName = Context.Project.GetName();

      var nuGetProjects = await myNuGetSolutionManager.GetNuGetProjectsAsync();

      // Names are compared ignoring case, so the selected project drops out, and so does any other
      // project whose name differs only in case (for example "App" and "app").
      var projectsToSync = nuGetProjects.Where(p => !selectedProjectName.Equals(p.GetName(), StringComparison.OrdinalIgnoreCase))
                                         .ToList();
      return projectsToSync;
    }

    private async Task SyncPackagesAsync(global::NuGet.Packaging.Core.PackageIdentity packageIdentity)
    {
      // A project that has the package already is reported and the others are still synced; any
      // other failure stops the remaining projects, and projects already processed keep their changes.
      try
      {
        // These arguments are built once and shared by every target project, so all projects get
        // the same prerelease, dependency and file-conflict settings.
        var args = new CmdletNuGetOperationArgs()
        {
          AllowPrerelease = Context.AllowPrerelease,
          DependencyBehavior = Context.InputData.IgnoreDependencies ? DependencyBehavior.Ignore : Context.InputData.DependencyVersion.FromRd(),
          VersionConstraints = VersionConstraints.None,
          PrimaryFeeds = Context.Feeds,
          FileConflictAction = Context.InputData.FileConflictAction.FromRd()
        };

        foreach (var project in Context.ProjectsToSync)
        {
          try
          {
            // With WhatIf nothing is installed; each project's planned actions are written under a
            // heading that names that project.
            if (Context.InputData.WhatIf)
            {
              var actions = await myNuGetOperationService.PreviewInstallPackageAsync(project, packageIdentity, args);

              Session.WriteMessage(Model.PowerShell.RdMessageLevel.Info, "\nProject '" + myNuGetSolutionManager.GetUniqueNameOrName(project) + "':");

              Session.WriteNuGetProjectActions(actions.ToArray());
            }
            else
            {
              await myNuGetOperationService.InstallPackageAsync(project, packageIdentity, args);
            }
          }
          catch (InvalidOperationException e) when (e.InnerException is PackageAlreadyInstalledException)
          {
            Session.WriteMessage(Model.PowerShell.RdMessageLevel.Info, e.Message);
          }
        }
      }
      catch (global::NuGet.Packaging.Signing.SignatureException e)
      {
        Session.HandleSignatureException(e);
      }
      catch (Exception e)
      {
        Session.WriteMessage(Model.PowerShell.RdMessageLevel.Error, global::NuGet.Common.ExceptionUtilities.DisplayMessage(e));
      }
    }

    [ItemCanBeNull]
    private async Task<global::NuGet.Packaging.Core.PackageIdentity> GetPackageIdentity()
    {
      global::NuGet.Packaging.Core.PackageIdentity packageIdentity;

      // Without a version, the identity is the one installed in the selected project, matched by
      // id ignoring case. It is null if that project does not have the package.
      if (string.IsNullOrEmpty(Context.InputData.Version))
      {
        packageIdentity = (from r in await Context.Project.GetInstalledPackagesAsync(Lifetime)
                           where string.Equals(Context.InputData.Id, r.PackageIdentity.Id, StringComparison.OrdinalIgnoreCase)
                           select r.PackageIdentity).FirstOrDefault();
      }
      else
      {
        // With an explicit version, the identity is built from the input alone and is not checked
        // against the selected project.
        var version = VersionUtility.ParseNuGetVersion(Context.InputData.Version);
        packageIdentity = new global::NuGet.Packaging.Core.PackageIdentity(Context.InputData.Id, version);
      }
      return packageIdentity;
    }
  }
}
