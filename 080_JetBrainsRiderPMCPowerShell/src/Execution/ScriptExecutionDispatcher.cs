/*
 * Hands package init script requests from any thread to the PowerShell runspace captured by
 * Initialize. EnqueueAndWaitAsync queues a wrapped request and raises an engine event named
 * EventSourceIdentifier. ExecuteSingle, on a thread with a default runspace, runs one request that
 * is still live through a global PowerShell function and settles the waiting task. While requests
 * remain, it raises the event again.
 */
using System;
using System.Collections.Concurrent;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rider.PMC.PowerShell.Model;
using JetBrains.Rider.PMC.PowerShell.Util;

namespace JetBrains.Rider.PMC.PowerShell.Execution;

public static class ScriptExecutionDispatcher
{
  public const string EventSourceIdentifier = "PMC.ScriptExecution";
  
  private static readonly ConcurrentQueue<InitScriptExecutionRequestWrapper> RequestQueue = new();

  private static readonly ILog Logger = Log.GetLog(nameof(ScriptExecutionDispatcher));
  
  /// <summary>
  /// While null, FireEvent does nothing, so queued requests wait until a later event or until their
  /// lifetime ends.
  /// </summary>
  private static Runspace? _runspace;

  public static void Initialize()
  {
    if (Runspace.DefaultRunspace is null)
    {
      throw new InvalidOperationException("This method must be called from the PowerShell's main thread with a set Runspace");
    }
    
    _runspace = Runspace.DefaultRunspace;
  }

  public static async Task EnqueueAndWaitAsync(Lifetime lifetime, RdInitScriptExecutionRequest request)
  {
    var tcs = new TaskCompletionSource<Unit>();
    
    // Cancelling only marks the task; the request stays queued, and ExecuteSingle discards it when
    // it reaches the front.
    lifetime.OnTermination(() => { tcs.TrySetCanceled(); });

    var requestWrapper = new InitScriptExecutionRequestWrapper(request.FromRd(), tcs);
    
    RequestQueue.Enqueue(requestWrapper);
    
    FireEvent();
    
    // Throws TaskCanceledException if the lifetime ends first, or the script's exception if the
    // script failed.
    await tcs.Task;
  }
    
  [UsedImplicitly]
  public static void ExecuteSingle()
  {
    if (Runspace.DefaultRunspace is null)
    {
      Logger.Error($"Attempt to execute script without set runspace. Call {nameof(Initialize)}() first.");

      return;
    }

    InitScriptExecutionRequestWrapper? nextInRow;

    // If the queue runs out, TryDequeue leaves nextInRow null and nothing runs.
    while (RequestQueue.TryDequeue(out nextInRow))
    {
      if (!nextInRow.IsCancelled)
      {
        break;
      }

      Logger.Info($"Skipping canceled script execution request: {nextInRow.Request}");
    }

    if (nextInRow is null)
    {
      return;
    }

    try
    {
      ExecuteScriptWithLogging(nextInRow.Request);
      // Complete and Fail use TrySet, so a request cancelled while running stays cancelled.
      nextInRow.Complete();
    }
    catch (Exception e)
    {
      nextInRow.Fail(e);
      Logger.Error(e, $"Failed to execute the script: {nextInRow.Request}");
    }

    // Only one request runs per call; the rest wait for a further event instead of being handled
    // in this call.
    if (!RequestQueue.IsEmpty)
    {
      FireEvent();
    }
  }

  public static void ExecuteScriptWithLogging(InitScriptExecutionRequest request)
  {
    Logger.Info($"Starting script execution: {request}");
    
    // Runs on the current runspace, so the global function it calls must already be defined there.
    using var powerShell = System.Management.Automation.PowerShell.Create(RunspaceMode.CurrentRunspace);
    
    // useLocalScope false runs the script without a new local scope; the five values arrive as
    // $args[0] to $args[4] in the order shown.
    powerShell
      .AddScript("global:__Execute-PackageScript $args[0] $args[1] $args[2] $args[3] $args[4]", useLocalScope: false)
      .AddArgument(request.ScriptPath)
      .AddArgument(request.InstallPath)
      .AddArgument(request.ToolsPath)
      .AddArgument(request.ScriptPackage)
      .AddArgument(request.Project);

    powerShell.Invoke();

    // Error-stream records are only logged as warnings and the request still counts as completed;
    // only exceptions from Invoke reach Fail.
    foreach (var errorRecord in powerShell.Streams.Error)
    {
      Logger.Warn(errorRecord.ToString());
    }
    
    Logger.Info($"Script execution completed: {request}");
  }

  private static void FireEvent()
  {
    _runspace?.Events.GenerateEvent(EventSourceIdentifier, null, null, null);
  }
  
  private class InitScriptExecutionRequestWrapper(
    InitScriptExecutionRequest request,
    TaskCompletionSource<Unit> completionSource)
  {
    public InitScriptExecutionRequest Request => request;

    public bool IsCancelled => completionSource.Task.IsCanceled;
    
    public void Complete()
    {
      completionSource.TrySetResult(Unit.Instance);
    }

    public void Fail(Exception ex)
    {
      completionSource.TrySetException(ex);
    }
  }
}
