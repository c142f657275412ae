/*
 * Answers the protocol model's debug-info requests for memory dumps. The constructor installs a
 * synchronous handler run on the shell's task scheduler, then sets `IsReady` to true. Each request
 * validates the dump path, asks the dump helper for the dump's architecture and CLRs, and converts
 * them into protocol types.
 */
using System;
using System.Linq;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.IDE;
using JetBrains.Lifetimes;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Backend.Features.Debugger.DumpHelp;
using JetBrains.Rider.Backend.Features.Debugger.Utils;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Concurrency.Threading.Tasks;

namespace JetBrains.Rider.Backend.Features.Debugger
{
  [ShellComponent(Instantiation.ContainerAsyncPrimaryThread)]
  public class DumpDebuggerHost
  {
    private readonly ILogger myLogger;
    private readonly DumpHelp.IDebuggerDumpHelper myDebuggerDumpHelper;

    public DumpDebuggerHost(ILogger logger, DumpDebuggerHostModel model, IThreading threading,
      DumpHelp.IDebuggerDumpHelper debuggerDumpHelper)
    {
      myLogger = logger;
      myDebuggerDumpHelper = debuggerDumpHelper;

      var scheduler = threading.Tasks.Scheduler.AsIScheduler(true);
      // The handler is set before `IsReady` is raised, so requests sent after readiness have a
      // handler.
      model.GetDebugInfo.SetSync(GetDumpInfo, null, scheduler);

      model.IsReady.Value = true;
    }

    private GetDumpInfoResult GetDumpInfo(Lifetime lifetime, RdPath path)
    {
      myLogger.Verbose($"GetDumpInfo for {path} started.");

      // Converts the protocol path to a local path before the file check.
      var dumpPath = path.FromRdSafe();

      // A missing or invalid file is logged as an error and rethrown as `ArgumentException`, which
      // fails that request.
      if (!dumpPath.IsValidAndExistFile())
      {
        var msg = $"Invalid dump path: {path}";
        myLogger.Error(msg);
        throw new ArgumentException(msg);
      }

      var dumpInfo = myDebuggerDumpHelper.GetDebugInfoForDump(dumpPath.ToNativeFileSystemPath());
      myLogger.Verbose($"GetDumpInfo for {path} ended successfully");

      // Every CLR found in the dump becomes one protocol entry; the `ToProtocol` conversion throws
      // on any flavor other than Desktop or Core.
      var clrInfos = dumpInfo.Clrs.Select(x => x.ToProtocol()).ToList();
      return new GetDumpInfoResult(dumpInfo.Architecture.ToModel(), clrInfos);
    }
  }
}
