/*
 * Turns a .NET ProcessStartInfo into a remote create-process request and wraps the returned
 * protocol id in an ExternalIjentProcess. The file name, the split argument list, the working
 * directory, the non-null environment entries and the interaction context id are all sent in that
 * request. Create only has the remote side create the process. Start also calls process.Start,
 * which registers the process so that it can be tracked.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Collections;
using JetBrains.Core;
using JetBrains.Ijent.Execution.Output;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Ijent.Execution;

internal class IjentExecutionInteraction : IExecutionInteraction
{
  private InteractionContextModel myModel;
  private IInteractionContext myContext;
  private IJentProcesses myProcesses;
  private IjentOutputs myOutputs;

  public IjentExecutionInteraction(
    [NotNull] InteractionContextModel model,
    [NotNull] IInteractionContext context,
    [NotNull] IJentProcesses processes,
    [NotNull] IjentOutputs outputs)
  {
    myModel = model;
    myContext = context;
    myProcesses = processes;
    myOutputs = outputs;
  }

  [NotNull]
  public IExternalProcess Start([NotNull] ProcessStartInfo processStartInfo)
  {
    var process = Create(processStartInfo, enableRaisingEvents: true);
    process.Start();
    return process;
  }

  [NotNull]
  public IExternalProcess Create([NotNull] ProcessStartInfo processStartInfo, bool enableRaisingEvents)
  {
    var args = PrepareProcessInfo(processStartInfo);
    // Blocks with no timeout until the remote side returns the new process's protocol id.
    var processId = RdCallEx.SyncInterruptible(myModel.CreateProcess, args, TimeSpan.MaxValue, ExchangeMoments.None);
    return new ExternalIjentProcess(processId, myModel, myProcesses, myOutputs);
  }

  [NotNull]
  private RdCreateProcessArgs PrepareProcessInfo([NotNull] ProcessStartInfo processStartInfo)
  {
    // The single Arguments string is split into separate arguments by CommandLineUtil before it is
    // sent.
    var argsArray = CommandLineUtil.ToArray(processStartInfo.Arguments).ToArray();

    return new RdCreateProcessArgs(
      processStartInfo.FileName,
      argsArray,
      processStartInfo.WorkingDirectory,
      PrepareEnvVariables(processStartInfo),
      myContext.ContextId);
  }

  [NotNull]
  private static RdProcessEnvVariable[] PrepareEnvVariables([NotNull] ProcessStartInfo processStartInfo)
  {
    var dictionary = new Dictionary<string, string>();

    foreach (var (key, value) in processStartInfo.Environment)
    {
      // Entries whose value is null are dropped. For example, A=1 and B=null produce only the
      // variable A=1.
      if (value != null)
        dictionary[key] = value;
    }

    return dictionary.Select(x => new RdProcessEnvVariable(x.Key, x.Value)).ToArray();
  }
}
