/*
 * Serves dump inspection requests from the frontend model. The constructor registers a synchronous
 * handler on the shared task scheduler, then marks the model ready. Each request checks the path,
 * asks the dump helper for debug info, and converts its architecture and runtime entries into the
 * protocol result.
 */
using System;
using System.Linq;
using JetBrains.Application;
using JetBrains.Application.Threading;
using JetBrains.Application.Threading.Tasks.Scheduler;
using JetBrains.Lifetimes;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Backend.Features.Debugger.DumpHelp;
using JetBrains.Rider.Backend.Features.Debugger.Utils;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Debugger
{
  [ShellComponent]
  public class DumpDebuggerHost
  {
    private readonly ILogger myLogger;
    private readonly IDebuggerDumpHelper myDebuggerDumpHelper;

    public DumpDebuggerHost(ILogger logger, DumpDebuggerHostModel model, IThreading threading, IDebuggerDumpHelper debuggerDumpHelper)
    {
      myLogger = logger;
      myDebuggerDumpHelper = debuggerDumpHelper;

      var jetScheduler = threading.Tasks.Scheduler;
      model.GetDebugInfo.SetSync(GetDumpInfo, null, jetScheduler);

      // This is set only after the handler is registered, so a model reported as ready can already
      // answer requests.
      model.IsReady.Value = true;
    }

    private GetDumpInfoResult GetDumpInfo(Lifetime lifetime, string path)
    {
      myLogger.Verbose($"GetDumpInfo for {path} started.");

      var fullPath = FileSystemPath.TryParse(path);
      if (!fullPath.IsValidAndExistFile())
      {
        var message = $"Invalid dump path: {path}";
        myLogger.Error(message);
        //don't expect this to happen, we throw to see this on frontend
        throw new ArgumentException(message); 
      }

      var info = myDebuggerDumpHelper.GetDebugInfoForDump(fullPath);
      myLogger.Verbose($"GetDumpInfo for {path} ended successfully");

      // Each runtime entry found in the dump is mapped to its protocol form. A dump with no
      // entries yields an empty list.
      var dumpClrInfos = info.Clrs.Select(DumpInfoEx.ToProtocol).ToList();

      return new GetDumpInfoResult(info.Architecture.ToModel(), dumpClrInfos);
    }
  }
}
