/*
 * Generates binding redirects for one project by validating it and then handing it to a shared
 * RiderNuGetBindingRedirectsManager, whose Execute runs under the project's locks. GenerateAsync
 * returns an unstarted task that reports success, and that task is started only when the manager's
 * Finish signal fires. A validation failure or an exception instead returns an already completed
 * failed result. Execute is the entry point that runs GenerateAsync through a NuGetOperator as a
 * top-level custom operation.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.Application.Threading;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.Logging;
using JetBrains.ProjectModel.NuGet.Operations;
using JetBrains.ProjectModel.NuGet.ProjectDocuments;
using JetBrains.ProjectModel.NuGet.ProjectSystems;
using JetBrains.Rider.Backend.Resources;
using JetBrains.RdBackend.Common.Features.ProjectModel.NuGet;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.NuGet.Operations
{
  [SolutionComponent]
  public class RiderNuGetGenerateBindingRedirectsOperation : NuGetOperation
  {
    /// <summary>
    /// The same manager serves every GenerateAsync call on this component: projects are added to
    /// it, it performs the edits, and its Finish signal decides when the pending result task
    /// starts.
    /// </summary>
    private readonly RiderNuGetBindingRedirectsManager myRiderNuGetBindingRedirectsManager;

    public RiderNuGetGenerateBindingRedirectsOperation(NuGetOperationContext context,
      RiderNuGetBindingRedirectsManager riderNuGetBindingRedirectsManager) : base(context)
    {
      myRiderNuGetBindingRedirectsManager = riderNuGetBindingRedirectsManager;
    }

    public IEnumerable<RdBackend.Common.Features.ProjectModel.NuGet.Runtime.AssemblyBinding> GetRequiredBindingRedirects([NotNull] IProject project) => myRiderNuGetBindingRedirectsManager.GetRequiredBindingRedirects(project);

    public Task<NuGetOperationAggregatedResult> GenerateAsync([NotNull] IProject project,
      [NotNull] NuGetOperationReporter reporter, int nestedLevel, NuGetNotificationMode mode)
    {
      SetLevel(NuGetOperationLevel.Solution);
      var cancellationToken = reporter.CancellationToken;
      var result = new NuGetOperationAggregatedResult(NuGetNotificationContext.BindingRedirectsResult);
      // Started here; each exit path below calls Finished once, either directly or inside
      // resultTask.
      var messenger = new Messenger(this, result, nestedLevel, "GenerateBindingRedirects".TODO()).Started(reporter);
      // Created without being started, so it neither runs nor completes until Finish fires; the
      // cancellation token keeps the success body from running if cancellation is requested before
      // that.
      var resultTask = new Task<NuGetOperationAggregatedResult>(() =>
      {
        OnSuccess(NuGetNotification.GenerateBindingRedirectsSuccess(), mode, result);
        return messenger.Finished(NuGetOperationResult.Success);
      }, cancellationToken);

      try
      {
        var nuGetProject = SolutionManager.GetNuGetProject(project);
        if (nuGetProject == null)
        {
          var text = Strings._IsNotAValidNuGetProject_Text.Format(project.Name.NON_LOCALIZABLE());
          OnFail(NuGetNotification.GenerateBindingRedirectsFailed(project.Name, text,
            new[] { NuGetNotificationButton.ShowLog, NuGetNotificationButton.Retry, NuGetNotificationButton.Cancel }), mode, result);
          // Finish is fired here before this call has subscribed to it, so resultTask is never
          // started on this path; the completed failed task returned below takes its place.
          myRiderNuGetBindingRedirectsManager.Finish.Fire(null);
          return Task.FromResult(messenger.Finished(NuGetOperationResult.Fail));
        }

        // Blocks until the installed package list is available; an empty list fails the operation
        // with no notification buttons.
        var installedPackages = nuGetProject.GetInstalledPackagesAsync(cancellationToken).GetAwaiter().GetResult().ToList();
        if (installedPackages.IsEmpty())
        {
          var text = Strings.ThereAreNoAnyPackagesIn__Text.Format(project.Name.NON_LOCALIZABLE());
          OnFail(NuGetNotification.GenerateBindingRedirectsFailed(project.Name, text, NuGetNotification.EmptyButtonsArray), mode, result);
          myRiderNuGetBindingRedirectsManager.Finish.Fire(null);
          return Task.FromResult(messenger.Finished(NuGetOperationResult.Fail));
        }
        
        // Only MSBuild projects and legacy PackageReference projects pass; anything else is
        // reported as not a framework project, without a Retry button.
        if (!(nuGetProject is NuGetMsBuildProject) && !(nuGetProject is ProjectSystems.RiderNuGetLegacyPackageReferenceProject))
        {
          var text = Strings._IsNotFrameworkProject_Text.Format(project.Name.NON_LOCALIZABLE());
          OnFail(NuGetNotification.GenerateBindingRedirectsFailed(project.Name, text,
            new[] { NuGetNotificationButton.ShowLog, NuGetNotificationButton.Cancel }), mode, result);
          myRiderNuGetBindingRedirectsManager.Finish.Fire(null);
          return Task.FromResult(messenger.Finished(NuGetOperationResult.Fail));
        }
        
        // The subscription is made before Execute is queued: if Execute ran and fired Finish
        // before AdviseOnce, resultTask would never be started. The subscription is bound to the
        // operation lifetime.
        myRiderNuGetBindingRedirectsManager.AddProject(project);
        myRiderNuGetBindingRedirectsManager.Finish.AdviseOnce(
          reporter.OperationLifetime, _ => { resultTask.Start(); });

        // Launch the manager execute async method on the project threading
        project.Locks.ExecuteOrQueueEx("add binding redirects",
          () => myRiderNuGetBindingRedirectsManager.Execute());
      }
      catch (Exception e)
      {
        // After an exception a completed failed task is returned, so completion does not depend on
        // Finish being fired.
        OnException(e, NuGetNotification.GenerateBindingRedirectsFailed(project.Name, e,
          new[] { NuGetNotificationButton.ShowLog }), mode, result);
        return Task.FromResult(messenger.Finished(NuGetOperationResult.Fail));
      }
      return resultTask;
    }

    /// <summary>
    /// Wraps GenerateAsync in a solution-level custom operation with nested level 1 and Automatic
    /// notification mode; the operator supplies the reporter.
    /// </summary>
    public static void Execute([NotNull] NuGetOperator nuGetOperator,
      [NotNull] RiderNuGetGenerateBindingRedirectsOperation generateBindingRedirectsOperation,
      [NotNull] IProject project)
    {
      var operationName = $"Generate Binding Redirects for {project.Name}";
      nuGetOperator.RunCustomOperation(NuGetOperationLevel.Solution, operationName, NuGetNotificationContext.BindingRedirectsResult,
        reporter => generateBindingRedirectsOperation.GenerateAsync(project, reporter, 1, NuGetNotificationMode.Automatic));
    }
  }
}
