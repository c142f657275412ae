/*
 * Tracks running remote processes by protocol id so that exit notifications from the model reach
 * the matching ExternalIjentProcess. Registration adds the process and asks the model to start it,
 * and the end of the registration lifetime removes it again. Exit events are handled on their own
 * sequential scheduler and are ignored for ids that are no longer registered.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.Rider.Model;
using JetBrains.Util.Concurrency.Threading;

namespace JetBrains.Ijent.Execution;

[ShellComponent]
internal class IJentProcesses
{
  [NotNull] private readonly InteractionContextModel myModel;
  private readonly ConcurrentDictionary<int, ExternalIjentProcess> myProcesses = new();

  public IJentProcesses(Lifetime lifetime, [NotNull] InteractionContextModel model)
  {
    myModel = model;

    model.ProcessExited.Scheduler = new SequentialScheduler(nameof(IJentProcesses), null, false);
    model.ProcessExited.Advise(lifetime, change =>
    {
      GetProcess(change.Id)?.OnExited(change.ExitCode);
    });
  }

  public int RegisterProcess(Lifetime lifetime, [NotNull] ExternalIjentProcess process)
  {
    try
    {
      // Bracket adds the process now and removes it when the lifetime ends. If adding or starting
      // throws, the catch removes the entry before rethrowing. The returned int is the model's
      // answer to StartProcess.
      return lifetime.Bracket(() => AddProcess(process), () => { RemoveProcess(process); });
    }
    catch (Exception)
    {
      RemoveProcess(process);
      throw;
    }
  }

  private int AddProcess([NotNull] ExternalIjentProcess process)
  {
    if (!myProcesses.TryAdd(process.ProtocolId, process))
    {
      throw new InvalidOperationException($"Watcher with id {process.Id} already exists");
    }

    return (int)myModel.StartProcess.SyncInterruptible(process.ProtocolId);
  }

  private void RemoveProcess([NotNull] ExternalIjentProcess process)
  {
    // A second removal of the same id does nothing and does not message the model again.
    if (!myProcesses.TryRemove(process.ProtocolId, out _))
    {
      return;
    }

    myModel.RemoveProcess(process.ProtocolId);
  }

  [CanBeNull]
  private ExternalIjentProcess GetProcess(int watcherId)
  {
    return myProcesses.GetValueOrDefault(watcherId);
  }
}
