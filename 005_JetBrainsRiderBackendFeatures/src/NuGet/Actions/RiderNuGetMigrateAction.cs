/*
 * Offers a project action that migrates NuGet references from packages.config to PackageReference.
 * Update enables the action only when the data context holds a project and the solution manager
 * and reference tracker are available. The project must also map to a NuGet project that is not
 * integrated and have at least one installed package. Execute collects the operator, migration
 * operation, searcher and config manager, quietly doing nothing if any is missing, and then hands
 * the project to the static migration routine.
 */
using System.Linq;
using JetBrains.Application;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.Actions;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.ProjectModel.NuGet;
using JetBrains.ProjectModel.NuGet.Configs;
using JetBrains.ProjectModel.NuGet.Operations;
using JetBrains.ProjectModel.NuGet.PackageManagement;
using JetBrains.ProjectModel.NuGet.Packaging;
using JetBrains.ProjectModel.NuGet.Searching;
using JetBrains.Rider.Backend.Features.NuGet.Operations;
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.NuGet.Actions
{
  [Action(
    id: nameof(RiderNuGetMigrateAction),
    typeof(Strings),
    nameof(Strings.MigratePackagesConfigToPackageReferenceActionText)
  )]
  public class RiderNuGetMigrateAction : IExecutableAction
  {
    public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
    {
      var project = context.GetData(ProjectModelDataConstants.PROJECT);
      if (project == null)
        return false;

      var solutionManager = context.TryGetComponent<NuGetSolutionManager>();
      if (solutionManager == null)
        return false;

      var tracker = context.TryGetComponent<NuGetPackageReferenceTracker>();
      if (tracker == null)
        return false;

      var nugetProject = solutionManager.GetNuGetProject(project);
      // A missing NuGet project, or one that IsIntegratedProject reports as integrated, has
      // nothing to migrate, so the action stays disabled.
      if (nugetProject == null || nugetProject.IsIntegratedProject())
        return false;

      var install = tracker.GetInstalledPackages(project);
      // An empty installed-package list leaves nothing to move, so the action is hidden then too.
      if (!install.Any())
        return false;

      return true;
    }

    public void Execute(IDataContext context, DelegateExecute nextExecute)
    {
      var project = context.GetData(ProjectModelDataConstants.PROJECT);
      if (project == null)
        return;

      var nuGetOperator = context.TryGetComponent<NuGetOperator>();
      if (nuGetOperator == null)
        return;

      var migrateOperation = context.TryGetComponent<RiderNuGetMigrateOperation>();
      if (migrateOperation == null)
        return;

      // The searcher is not passed to RunMigration; its absence still stops the migration here.
      var searcher = context.TryGetComponent<NuGetSearcher>();
      if (searcher == null)
        return;

      var component = context.TryGetComponent<NuGetConfigManager>();
      if (component == null)
        return;

      // Runs only after all four components resolved, since it receives the operator, config
      // manager and migration operation together.
      RiderNuGetMigrateOperation.RunMigration(nuGetOperator, component, migrateOperation, project);
    }
  }
}
