/*
 * Removes a package from one selected project, or with WhatIf only shows the actions that would
 * run. ProcessRecordCoreAsync checks the solution state, stores the selected project in Context,
 * and then calls UninstallPackageAsync. That method reads Context.Project and
 * Context.UninstallationContext. EndProcessingCoreAsync then asks the delete-on-restart manager
 * for package folders that could not be removed and warns the user about them.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets.ProcessingSession;
using JetBrains.Rider.PMC.Plugin.NuGet.Util;
using NuGet.Common;
using NuGet.PackageManagement;

namespace JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets.Processors
{
  [SolutionComponent(Instantiation.DemandAnyThreadUnsafe)]
  public class UninstallPackageProcessor : RdCmdletProcessor<UninstallPackageProcessingContext>
  {
    private readonly NuGetCmdletService myNuGetCmdletService;
    private readonly PMCNuGetSolutionManager myNuGetSolutionManager;
    private readonly CmdletNuGetOperationService myNuGetOperationService;
    private readonly IDeleteOnRestartManager myDeleteOnRestartManager;
    private readonly InstalledPackageProvider myInstalledPackageProvider;

    public UninstallPackageProcessor(NuGetCmdletService nuGetCmdletService, PMCNuGetSolutionManager nuGetSolutionManager, CmdletNuGetOperationService nuGetOperationService, IDeleteOnRestartManager deleteOnRestartManager, InstalledPackageProvider installedPackageProvider)
    {
      myNuGetCmdletService = nuGetCmdletService;
      myNuGetSolutionManager = nuGetSolutionManager;
      myNuGetOperationService = nuGetOperationService;
      myDeleteOnRestartManager = deleteOnRestartManager;
      myInstalledPackageProvider = installedPackageProvider;
    }

    protected override async Task ProcessRecordCoreAsync()
    {
      myNuGetCmdletService.CheckSolutionState();
      Context.Project = await myNuGetCmdletService.GetSelectedProjectAsync(Context.InputData.ProjectName, Context.Operations, Context.SelectedItemProvider, Context.Lifetime);

      await UninstallPackageAsync();
    }

    protected override async Task EndProcessingCoreAsync()
    {
      // The check runs on a thread-pool thread rather than the calling thread.
      await Task.Run(() =>
       {
         var pathsInUse = myDeleteOnRestartManager.GetPackageDirectoriesMarkedForDeletion();
         // A null list and an empty list both mean no folders are waiting for deletion, so no
         // warning is written.
         if (pathsInUse != null
            && pathsInUse.Count > 0)
         {
           myDeleteOnRestartManager.CheckAndRaisePackageDirectoriesMarkedForDeletion();

           // Folders are joined with ", ". For example, two locked folders give one warning that
           // lists both and asks for a restart.
           var message = "One or more packages could not be completely uninstalled: '"
                         + string.Join(", ", pathsInUse)
                         + "'. Restart Rider to finish uninstall.";

           Session.WriteMessage(Model.PowerShell.RdMessageLevel.Warning, message);
         }
       }
      );
    }

    private async Task UninstallPackageAsync()
    {
      try
      {
        if (Context.InputData.WhatIf)
        {
          // The preview uses the Id exactly as the user typed it and does not first check whether
          // the package is installed.
          var actions = await myNuGetOperationService.PreviewUninstallPackageAsync(Context.Project, Context.InputData.Id, Context.UninstallationContext);
          Session.WriteNuGetProjectActions(actions.ToArray());
        }
        else
        {
          // A real uninstall first looks up the installed package. A missing package gives an
          // error and ends the method early.
          var package = await myInstalledPackageProvider.GetInstalledPackageAsync(Context.Project, Context.InputData.Id, Lifetime);

          if (package is null)
          {
            Session.WriteMessage(Model.PowerShell.RdMessageLevel.Error, $"Package '{Context.InputData.Id}' to be uninstalled could not be found in project '{myNuGetSolutionManager.GetUniqueNameOrName(Context.Project)}'");
            return;
          }

          // The id passed here comes from the installed package record rather than from the raw
          // input.
          await myNuGetOperationService.UninstallPackageAsync(Context.Project, package.PackageIdentity.Id, Context.UninstallationContext);
        }
      }
      catch (Exception e)
      {
        Session.WriteMessage(Model.PowerShell.RdMessageLevel.Error, ExceptionUtilities.DisplayMessage(e));
      }
    }
  }
}
