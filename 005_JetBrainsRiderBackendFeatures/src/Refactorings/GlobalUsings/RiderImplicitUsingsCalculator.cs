/*
 * Implicit-usings calculator tuned for this backend. It allows the free-threaded UI executor and
 * spaces project property updates 200 ms apart. It waits for the project model monitor to report
 * ready before work starts. To update, it writes the new implicit-usings value into the project
 * and then awaits a project properties update request.
 */
#nullable enable
using System;
using System.Threading.Tasks;
using JetBrains.Application;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.DocumentManagers.PropertyModifiers;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Properties.CSharp;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.MelbeTra.Feature.Services.CSharp.GlobalUsings;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.Rider.Backend.Features.ProjectModel.Interop;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Refactorings.GlobalUsings
{
  internal sealed class RiderImplicitUsingsCalculator : ImplicitUsingsCalculator
  {
    public RiderImplicitUsingsCalculator(IProject project) : base(project)
    {
    }

    protected override bool CanUseFreeThreadedUIExecutor => true;
    /// <summary>
    /// The base class uses this as the minimum gap between successive property writes.
    /// </summary>
    protected override TimeSpan DelayBetweenProjectPropertyUpdates => TimeSpan.FromMilliseconds(200);
    protected override Task WaitForProjectModelReady(Lifetime lifetime)
    {
      var projectModelMonitor = Solution.GetComponent<IProjectModelMonitor>();
      Logger.Verbose("Waiting for project model to be ready");
      // The completion source is tied to `lifetime`, so the returned task does not outlive the
      // caller's scope.
      var tcs = lifetime.CreateTaskCompletionSource<bool>();
      // A nested lifetime lets the ready subscription be dropped independently, as soon as it has
      // fired once.
      var subscriptionLifetimeDef = lifetime.CreateNested();
      projectModelMonitor.Ready.WhenTrue(subscriptionLifetimeDef.Lifetime, _ =>
      {
        Logger.Verbose("Project model is ready");
        // `TrySetResult` is used so that an already completed or cancelled task does not throw.
        tcs.TrySetResult(true);
        // Terminating here removes the handler, so later ready changes do not run it again.
        subscriptionLifetimeDef.Terminate();
      });
      return tcs.Task;
    }

    protected override async Task UpdateProjectProperty(ImplicitUsingsKind newValue, Lifetime lifetime)
    {
      // The property is modified first. Only then is the properties update requested, so the
      // update sees the new value.
      Solution.GetComponent<IImplicitUsingsModifier>().Modify(newValue, Project);
      Logger.Verbose($"Updated project property to '{newValue}'");

      // Awaited so the caller's task completes only after the update request, bounded by
      // `lifetime`.
      await Solution.GetComponent<RiderProjectPropertiesUpdater>().RequestProjectPropertiesUpdate(Project, lifetime);
    }
  }
}
