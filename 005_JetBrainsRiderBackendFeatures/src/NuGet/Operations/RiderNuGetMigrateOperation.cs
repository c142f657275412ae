/*
 * Migrates a project from packages.config to PackageReference by reinstalling its packages into a
 * newly created legacy PackageReference project. MigrateAsync validates the project, captures the
 * installed package list and restores the whole solution silently. It then uninstalls every
 * captured package and reinstalls each one with the same identity, adding every nested result to
 * one aggregated result. Nested operations run one level deeper and in Silent mode. RunMigration
 * reads the current feed configuration and launches MigrateAsync through a NuGetOperator.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.Application.Progress;
using JetBrains.Application.Threading;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet;
using JetBrains.ProjectModel.NuGet.Configs;
using JetBrains.ProjectModel.NuGet.Logging;
using JetBrains.ProjectModel.NuGet.Operations;
using JetBrains.ProjectModel.NuGet.Options;
using JetBrains.ProjectModel.NuGet.Packaging;
using JetBrains.ProjectModel.NuGet.ProjectDocuments;
using JetBrains.ProjectModel.NuGet.ProjectModel;
using JetBrains.ProjectModel.NuGet.ProjectSystems;
using JetBrains.Rider.Backend.Resources;
using JetBrains.RdBackend.Common.Features.ProjectModel.NuGet;
using JetBrains.Rider.Backend.Features.NuGet.ProjectSystems;
using JetBrains.Util;
using NuGet.PackageManagement;

namespace JetBrains.Rider.Backend.Features.NuGet.Operations
{
  [SolutionComponent]
  public class RiderNuGetMigrateOperation : NuGetOperation
  {
    private readonly NuGetRestoreOperation myRestoreOperation;
    private readonly NuGetInstallOperation myInstallOperation;
    private readonly NuGetUninstallOperation myUninstallOperation;
    private readonly NuGetOptionsProvider myOptions;
    private readonly RiderNuGetLegacyPackageReferenceProjectProvider myLegacyPackageReferenceProjectProvider;

    public RiderNuGetMigrateOperation(NuGetOperationContext context, NuGetRestoreOperation restoreOperation,
      NuGetInstallOperation installOperation, NuGetUninstallOperation uninstallOperation,
      NuGetOptionsProvider options, RiderNuGetLegacyPackageReferenceProjectProvider legacyPackageReferenceProjectProvider) : base(context)
    {
      myRestoreOperation = restoreOperation;
      myInstallOperation = installOperation;
      myUninstallOperation = uninstallOperation;
      myOptions = options;
      myLegacyPackageReferenceProjectProvider = legacyPackageReferenceProjectProvider;
    }
  
    public async Task<NuGetOperationAggregatedResult> MigrateAsync([NotNull] IProject project,
      [NotNull] NuGetOperationReporter reporter, [NotNull] NuGetFeedContext feedContext, int nestedLevel,
      NuGetNotificationMode mode)
    {
      SetLevel(NuGetOperationLevel.Solution);
      var cancellationToken = reporter.CancellationToken;
      var result = new NuGetOperationAggregatedResult(NuGetNotificationContext.MigrationResult);
      var messenger = new Messenger(this, result, nestedLevel, "MultiInstall".TODO()).Started(reporter);
      messenger.LogContext(feedContext);

      try
      {
        var nuGetProject = SolutionManager.GetNuGetProject(project);
        if (nuGetProject == null)
        {
          var text = Strings._IsNotAValidNuGetProject_Text.Format(project.Name.NON_LOCALIZABLE());
          OnFail(NuGetNotification.MigrateFailed(project.Name, text,
            new[] { NuGetNotificationButton.ShowLog, NuGetNotificationButton.Retry, NuGetNotificationButton.Cancel }), mode, result);
          return messenger.Finished(NuGetOperationResult.Fail);
        }

        // A project that is already integrated with PackageReference has nothing to migrate, so
        // the operation fails without a Retry option.
        if (nuGetProject.IsIntegratedProject())
        {
          var text = Strings._IsAlreadyUsingPackageReferences_Text.Format(project.Name.NON_LOCALIZABLE());
          OnFail(NuGetNotification.MigrateFailed(project.Name, text,
            new[] { NuGetNotificationButton.ShowLog, NuGetNotificationButton.Cancel }), mode, result);
          return messenger.Finished(NuGetOperationResult.Fail);
        }

        // The replacement project is created before any package is touched, so if it cannot be
        // created the original packages stay installed.
        var newNuGetProject =
          myLegacyPackageReferenceProjectProvider.Create(project, true);
        if (newNuGetProject == null)
        {
          var text = Strings._CanTUsePackageReferences_Text.Format(project.Name.NON_LOCALIZABLE());
          OnFail(NuGetNotification.MigrateFailed(project.Name, text,
            new[] { NuGetNotificationButton.ShowLog, NuGetNotificationButton.Cancel }), mode, result);
          return messenger.Finished(NuGetOperationResult.Fail);
        }

        // The list is captured once, before restore and uninstall, and drives both loops below, so
        // the reinstall uses exactly the packages that were present before uninstalling.
        var packages = (await nuGetProject.GetInstalledPackagesAsync(cancellationToken)).ToList();
        if (packages.IsEmpty())
        {
          var text = Strings.ThereAreNoAnyPackagesIn__Text.Format(project.Name.NON_LOCALIZABLE());
          OnFail(NuGetNotification.MigrateFailed(project.Name, text, NuGetNotification.EmptyButtonsArray), mode, result);
          return messenger.Finished(NuGetOperationResult.Fail);
        }

        var request = new NuGetRestoreOperationRequest(NuGetNotificationMode.Silent,
          NuGetRestoreStrategy.AllSolution, null, "Restore before migration");

        // The restore result is added to the aggregate, but a failed restore does not stop the
        // migration; only an exception reaches the catch block.
        result.Add(await myRestoreOperation.RestoreSolutionAsync(nestedLevel + 1, reporter, request));
        messenger.ContinueAfter("restore");

        messenger.Verbose("Uninstalling existing packages");
        // In NuGet's UninstallationContext these arguments mean dependencies are not removed and
        // removal is forced, so each package is taken out on its own even if others depend on it.
        var uninstallationContext = new UninstallationContext(false, true);
        foreach (var package in packages)
        {
          // The format places id and version side by side, so package Foo at version 1.2.0 is
          // logged as Foo1.2.0.
          messenger.Verbose("Uninstalling {0}{1}", package.PackageIdentity.Id, package.PackageIdentity.Version);
          // Each uninstall result is aggregated as it arrives; a failed uninstall does not break
          // the loop.
          result.Add(await myUninstallOperation.UninstallAsync(project, package.PackageIdentity.Id,
            uninstallationContext, nestedLevel + 1, NuGetNotificationMode.Silent, reporter));
        }

        messenger.Verbose("Reinstalling packages");
        // One resolution context from the options is shared by every reinstall.
        var resolutionContext = myOptions.GetResolutionContext();
        foreach (var package in packages)
        {
          messenger.Verbose("Reinstalling {0}{1}", package.PackageIdentity.Id, package.PackageIdentity.Version);
          // Each package goes into newNuGetProject with its full PackageIdentity, so the version
          // installed before migration is requested again rather than a newer one.
          result.Add(await myInstallOperation.InstallAsync(project, newNuGetProject, package.PackageIdentity,
            resolutionContext, feedContext, nestedLevel + 1, NuGetNotificationMode.Silent, reporter));
        }

        OnSuccess(NuGetNotification.MigrateSuccess(), mode, result);
      }
      catch (Exception e)
      {
        OnException(e, NuGetNotification.MigrateFailed(project.Name, e,
          new[] { NuGetNotificationButton.ShowLog }), mode, result);
        // The project is added to the result on both the exception path and the success path, but
        // not on the early validation failures above.
        result.Add(project);
        return messenger.Finished(NuGetOperationResult.Fail);
      }

      // Success is returned only when no exception was caught; a caught exception is reported
      // through OnException and the aggregated result.
      result.Add(project);
      return messenger.Finished(NuGetOperationResult.Success);
    }

    public static void RunMigration([NotNull] NuGetOperator nuGetOperator,
      [NotNull] NuGetConfigManager configManager, [NotNull] RiderNuGetMigrateOperation migrateOperation,
      [NotNull] IProject project)
    {
      // The reload is only enqueued; the feeds and repository provider below are read from the
      // effective config value as it stands when this line returns.
      configManager.EnqueueReload("Run Migrate Operation");
      var feeds = configManager.EffectiveConfig.Value.Valid.EnabledFeeds;
      const NuGetNotificationContext context = NuGetNotificationContext.MigrationResult;
      var operationName = $"Migrate {project.Name} from packages.config to PackageReference";
      // The feed context takes the repository provider and every enabled feed from the valid part
      // of that config, with a null second argument.
      var feedContext = NuGetFeedContext.FromTargetFeed(configManager.EffectiveConfig.Value.Valid.RepositoryProvider, null,
        feeds);
      // Started at nested level 1 in Automatic mode; RunCustomOperation supplies the reporter that
      // MigrateAsync uses for cancellation and logging.
      nuGetOperator.RunCustomOperation(NuGetOperationLevel.Solution, operationName, context,
        reporter => migrateOperation.MigrateAsync(project, reporter, feedContext, 1,
          NuGetNotificationMode.Automatic));
    }
  }
}
