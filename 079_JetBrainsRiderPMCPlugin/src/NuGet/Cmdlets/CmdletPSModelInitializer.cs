/*
 * Connects a PowerShell module backend model to NuGet cmdlet processors and to argument
 * completion, once per connection. SetupModel first gets a selected-item provider and then
 * registers handlers. Each session-creation handler builds a new processing session whose lifetime
 * is nested in the connection lifetime. That lifetime ends when the client cancels or when
 * EndProcessing finishes. Each of the three processing phases runs its processor on the thread
 * pool inside the shared context scope, then reports an exception message, or null, back through
 * the phase's End call.
 */
#nullable enable
using System;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.Components;
using JetBrains.Application.Parts;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.PMC.Plugin.DefaultItemSelection;
using JetBrains.Rider.PMC.Plugin.Model.PowerShell;
using JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets.Processors;
using JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets.ProcessingSession;
using JetBrains.Rider.PMC.Plugin.Protocol;
using JetBrains.Threading;
namespace JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets;

[SolutionComponent(Instantiation.DemandAnyThreadSafe)]
public class CmdletPSModelInitializer : IModeAwarePSModelInitializer
{
  /// <summary>
  /// Processors arrive wrapped in ILazy. Each one is resolved by .Value only when a session of its
  /// kind is first requested, so a cmdlet that is never used never has its processor built.
  /// </summary>
  public CmdletPSModelInitializer(SelectedItemProviderFactory selectedItemProviderFactory,
                                  ILazy<FindPackageProcessor> findPackageExecutor,
                                  ILazy<GetPackageProcessor> getPackageExecutor,
                                  ILazy<SyncPackageProcessor> syncPackageExecutor,
                                  ILazy<InstallPackageProcessor> installPackageExecutor,
                                  ILazy<UpdatePackageProcessor> updatePackageExecutor,
                                  ILazy<AddBindingRedirectProcessor> addBindingRedirectExecutor,
                                  ILazy<UninstallPackageProcessor> uninstallPackageExecutor,
                                  ILazy<GetProjectProcessor> getProjectExecutor,
                                  ILazy<ArgumentCompletionManager> argumentCompletionManager,
                                  ILazy<CompleteRemotePackageIdProcessor> completeRemoteIdExecutor,
                                  ILazy<CompleteRemotePackageVersionProcessor> completeRemoteVersionExecutor)
  {
    m_selectedItemProviderFactory = selectedItemProviderFactory;
    m_findPackageExecutor = findPackageExecutor;
    m_getPackageExecutor = getPackageExecutor;
    m_syncPackageExecutor = syncPackageExecutor;
    m_installPackageExecutor = installPackageExecutor;
    m_updatePackageExecutor = updatePackageExecutor;
    m_addBindingRedirectExecutor = addBindingRedirectExecutor;
    m_uninstallPackageExecutor = uninstallPackageExecutor;
    m_getProjectExecutor = getProjectExecutor;
    m_argumentCompletionManager = argumentCompletionManager;
    m_completeRemoteIdExecutor = completeRemoteIdExecutor;
    m_completeRemoteVersionExecutor = completeRemoteVersionExecutor;
  }

  public void SetupModel(RdPsModuleBackendModel model, RdPmcMode mode, Lifetime connectionLifetime, IScheduler scheduler)
  {
    // The provider must exist before the handlers below are registered, because every session
    // created later captures this same instance.
    var provider = m_selectedItemProviderFactory.InitializeModelAndGetProvider(model, mode, connectionLifetime);

    RegisterProcessingSessions(model, scheduler, provider, connectionLifetime);
    RegisterCompletions(model);
  }

  private void RegisterProcessingSessions(RdPsModuleBackendModel model, IScheduler scheduler, ISelectedItemProvider provider, Lifetime lifetime)
  {
    // The session id is read once here. Sessions created later carry this value even if
    // model.SessionId changes afterwards.
    var sessionId = model.SessionId.Value;

    // Every call from the client builds a fresh session, and the handler's argument is ignored.
    // The generic argument picks which context type the processor receives, for example
    // GetPackageProcessingContext for Get-Package.
    model.CreateFindPackageProcessingSession.SetSync(_ => CreateProcessingSession<NuGetCmdletProcessingContext<FindPackageInputData>>(m_findPackageExecutor.Value, scheduler, provider, sessionId, lifetime));
    model.CreateGetPackageProcessingSession.SetSync(_ => CreateProcessingSession<GetPackageProcessingContext>(m_getPackageExecutor.Value, scheduler, provider, sessionId, lifetime));
    model.CreateInstallPackageProcessingSession.SetSync(_ => CreateProcessingSession<InstallPackageProcessingContext>(m_installPackageExecutor.Value, scheduler, provider, sessionId, lifetime));
    model.CreateUpdatePackageProcessingSession.SetSync(_ => CreateProcessingSession<UpdatePackageProcessingContext>(m_updatePackageExecutor.Value, scheduler, provider, sessionId, lifetime));
    model.CreateSyncPackageProcessingSession.SetSync(_ => CreateProcessingSession<SyncPackageProcessingContext>(m_syncPackageExecutor.Value, scheduler, provider, sessionId, lifetime));
    model.CreateAddBindingRedirectProcessingSession.SetSync(_ => CreateProcessingSession<NuGetCmdletProcessingContext<AddBindingRedirectInputData>>(m_addBindingRedirectExecutor.Value, scheduler, provider, sessionId, lifetime));
    model.CreateUninstallPackageProcessingSession.SetSync(_ => CreateProcessingSession<UninstallPackageProcessingContext>(m_uninstallPackageExecutor.Value, scheduler, provider, sessionId, lifetime));
    model.CreateGetProjectProcessingSession.SetSync(_ => CreateProcessingSession<NuGetCmdletProcessingContext<GetProjectInputData>>(m_getProjectExecutor.Value, scheduler, provider, sessionId, lifetime));
    model.CreateCompleteRemotePackageIdProcessingSession.SetSync(_ 
      => CreateProcessingSession<NuGetCmdletProcessingContext<CompleteRemotePackageIdInputData>>(m_completeRemoteIdExecutor.Value, scheduler, provider, sessionId, lifetime));
    model.CreateCompleteRemotePackageVersionProcessingSession.SetSync(_ => CreateProcessingSession<NuGetCmdletProcessingContext<CompleteRemotePackageVersionInputData>>(m_completeRemoteVersionExecutor.Value, scheduler, provider, sessionId, lifetime));
  }

  private void RegisterCompletions(RdPsModuleBackendModel model)
  {
    // Unlike the processors, the completion manager is resolved at setup time, because its methods
    // are bound as handlers right away.
    var completionManager = m_argumentCompletionManager.Value;
    // Package source completion is answered synchronously. The package id, version and project
    // name completions below are async.
    model.CompletePackageSource.SetSync(completionManager.CompletePackageSource);
    model.CompleteInstalledPackageId.SetAsync(completionManager.CompleteInstalledPackageIdAsync);
    model.CompleteInstalledPackageVersion.SetAsync(completionManager.CompleteInstalledPackageVersionAsync);
    model.CompleteRemotePackageId.SetAsync(completionManager.CompleteRemotePackageIdAsync);
    model.CompleteRemotePackageVersion.SetAsync(completionManager.CompleteRemotePackageVersionAsync);

    model.CompleteProjectName.SetAsync(completionManager.CompleteProjectNameAsync);
  }

  /// <summary>
  /// TContext needs a parameterless constructor because the context is created with new TContext.
  /// The returned session is handed back to the client, which drives it through InputData and the
  /// three phase signals.
  /// </summary>
  private static CmdletProcessingSession CreateProcessingSession<TContext>(ICmdletProcessor processor, IScheduler scheduler, ISelectedItemProvider selectedItemProvider, int sessionId, Lifetime connectionLifetime) where TContext: CmdletProcessingContext, new()
  {
    // The nested lifetime ends with the connection, and it can also be ended earlier by
    // cancellation or by EndProcessing finishing. Ending it removes every subscription made below.
    var cmdletLifetimeDef = connectionLifetime.CreateNested();
    var cmdletLifetime = cmdletLifetimeDef.Lifetime;
    
    var processingSession = new CmdletProcessingSession();
    // One context object is shared by all three phases of this cmdlet run. Its InputData is filled
    // in later by the subscription below.
    var executionContext = new TContext
    {
      Lifetime = cmdletLifetime,
      Operations = new RdCmdletOperations(processingSession),
      SelectedItemProvider = selectedItemProvider,
      SessionId = sessionId
    };
    // Cancellation from the client ends only this cmdlet's lifetime and leaves the connection
    // lifetime alive.
    processingSession.ExecutionCancelled.Advise(cmdletLifetime, () =>
    {
      cmdletLifetimeDef.Terminate();
    });
    
    //Backend obtains packageSource option and projectName 
    //after RdProcess session creation because of powershell SessionState initialization in-process
    processingSession.InputData.AdviseOn(
      cmdletLifetime,
      scheduler,
      data =>
      {
        // Each InputData value replaces the previous one on the context and is applied on the
        // given scheduler. A phase sees whatever data was set before it starts.
        executionContext.InputData = data;
      });
    
    RegisterCmdletProcessingMethod(cmdletLifetime, processingSession.BeginProcessing, processor.BeginProcessingAsync, executionContext);
    RegisterCmdletProcessingMethod(cmdletLifetime, processingSession.ProcessRecord, processor.ProcessRecordAsync, executionContext);
    // After EndProcessing has reported its result, the cmdlet lifetime is terminated. That
    // detaches the phase handlers and the InputData subscription.
    RegisterCmdletProcessingMethod(cmdletLifetime, processingSession.EndProcessing, processor.EndProcessingAsync, executionContext, () =>
    {
      cmdletLifetimeDef.Terminate();
    });
    return processingSession;
  }
  
  /// <summary>
  /// Binds one phase signal of the model to one processor method. onCompleted runs after the result
  /// has been sent, whether the method succeeded or failed.
  /// </summary>
  private static void RegisterCmdletProcessingMethod(Lifetime lifetime, CmdletProcessingMethod modelMethod, Func<Task> executeAsync, CmdletProcessingContext context, [CanBeNull] Action? onCompleted = null)
  {
    // Each Start signal launches its own run. A repeated signal runs the processor again with the
    // same context.
    modelMethod.Start.Advise(lifetime, () =>
    {
      // The Start handler returns at once without waiting for the work. Task.Run receives the
      // lifetime as its cancellation token, which ties the task's start to this cmdlet lifetime.
      TaskEx.NoAwait(Task.Run(async () =>
      {
        string? errorMessage = null;
        try
        {
          // The using block keeps the context current only while the processor method runs. The
          // scope is disposed even when the method throws.
          using (CmdletProcessingContextManager.Use(context))
            await executeAsync();
        }
        catch (Exception e)
        {
          // Only the exception message reaches the client. A null errorMessage means the phase
          // succeeded.
          errorMessage = e.Message;
        }
        
        // End is sent on both paths. It is sent before onCompleted, so the client gets the
        // EndProcessing result before the cmdlet lifetime is terminated.
        modelMethod.End(errorMessage);

        onCompleted?.Invoke();
      }, lifetime));
    });
    
  }

  /// <summary>
  /// These are set only by the constructor. The processor wrappers are shared by every session that
  /// this component creates across connections.
  /// </summary>
  private readonly SelectedItemProviderFactory m_selectedItemProviderFactory;
  private readonly ILazy<FindPackageProcessor> m_findPackageExecutor;
  private readonly ILazy<GetPackageProcessor> m_getPackageExecutor;
  private readonly ILazy<SyncPackageProcessor> m_syncPackageExecutor;
  private readonly ILazy<InstallPackageProcessor> m_installPackageExecutor;
  private readonly ILazy<UpdatePackageProcessor> m_updatePackageExecutor;
  private readonly ILazy<AddBindingRedirectProcessor> m_addBindingRedirectExecutor;
  private readonly ILazy<UninstallPackageProcessor> m_uninstallPackageExecutor;
  private readonly ILazy<GetProjectProcessor> m_getProjectExecutor;
  private readonly ILazy<ArgumentCompletionManager> m_argumentCompletionManager;
  private readonly ILazy<CompleteRemotePackageIdProcessor> m_completeRemoteIdExecutor;
  private readonly ILazy<CompleteRemotePackageVersionProcessor> m_completeRemoteVersionExecutor;
}
