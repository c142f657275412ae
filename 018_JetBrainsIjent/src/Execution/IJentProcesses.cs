/*
 * Keeps a registry of external processes keyed by protocol id, so exit notifications from the
 * model reach the right process object. RegisterProcess adds the process and asks the model to
 * start it, tied to a lifetime. When that lifetime ends, the entry is removed and the model is
 * told to drop the process.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.Rider.Model;
using JetBrains.Util.Concurrency.Threading;

namespace JetBrains.Ijent.Execution;

[ShellComponent(Instantiation.DemandAnyThreadSafe)]
internal class IJentProcesses
{
  [NotNull]
  private readonly InteractionContextModel myModel;

  private readonly ConcurrentDictionary<int, ExternalIjentProcess> myProcesses = new();

  public IJentProcesses(Lifetime lifetime, [NotNull] InteractionContextModel model)
  {
    myModel = model;
    // A sequential scheduler delivers exit notifications one at a time, and ids not in the
    // registry are ignored.
    model.ProcessExited.Scheduler = new SequentialScheduler(nameof(IJentProcesses));
    model.ProcessExited.Advise(lifetime, change =>
    {
      var process = GetProcess(change.Id);
      process?.OnExited(change.ExitCode);
    });
  }

  public int RegisterProcess(Lifetime lifetime, [NotNull] ExternalIjentProcess process)
  {
    try
    {
      return lifetime.Bracket(() => AddProcess(process), () => RemoveProcess(process));
    }
    catch (Exception)
    {
      // Any failure undoes the registration before rethrowing. RemoveProcess returns early when
      // the id is absent, so reaching it twice is harmless.
      RemoveProcess(process);
      throw;
    }
  }
  
  private int AddProcess([NotNull] ExternalIjentProcess process)
  {
    if (!myProcesses.TryAdd(process.ProtocolId, process))
      throw new InvalidOperationException($"Watcher with id {process.Id} already exists");
    
    return (int)myModel.StartProcess.SyncInterruptible(process.ProtocolId);
  }
  
  private void RemoveProcess([NotNull] ExternalIjentProcess process)
  {
    if (!myProcesses.TryRemove(process.ProtocolId, out _))
      return;
    
    myModel.RemoveProcess(process.ProtocolId);
  }

  [CanBeNull]
  private ExternalIjentProcess GetProcess(int watcherId)
  {
    return myProcesses.GetValueOrDefault(watcherId);
  }
}
