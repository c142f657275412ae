/*
 * Captures stack traces by asking, over the shell protocol model, for a dump of this backend
 * process, and returns the dump's path. Starting and stopping the service need no setup. In
 * lightweight backend mode no capture is attempted and null is returned.
 */
using JetBrains.Application;
using JetBrains.Application.Diagnostics;
using JetBrains.Application.Parts;
using JetBrains.Collections.Viewable;
using JetBrains.Util;
using JetBrains.Util.Logging;
using JetBrains.Rider.Model;
using JetBrains.Lifetimes;
using JetBrains.Rd.Tasks;
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Application.Components.ComponentProcessing;

namespace JetBrains.Rider.Backend.Features.Diagnostics
{
  [ShellComponent(Instantiation.DemandAnyThreadUnsafe)]
  public class RiderStackCapturer : StackCapturer
  {
    private readonly RdShellModel myModel;

    public RiderStackCapturer(RdShellModel rdShellModel, ILogger logger)
      : base(logger)
    {
      myModel = rdShellModel;
    }

    protected override void StartService()
    {
    }

    protected override void StopService()
    {
    }

    protected override async Task<FileSystemPath> CaptureStackTracesImplAsync(string description, List<int> threadIds = null)
    {
      if (BackendMode.IsLightweight)
        return null;

      var args = new CollectBackendDumpArgs(ProcessId, description);
      var implicitSyncScheduler = SynchronousScheduler.Instance;
      // The call runs with the eternal lifetime and a synchronous scheduler. If TryParse turns the
      // reply into an empty path, the method returns null, the same result as lightweight mode.
      var result = FileSystemPath.TryParse(await myModel.CollectBackendDump.Start(Lifetime.Eternal, args, implicitSyncScheduler), FileSystemPathInternStrategy.INTERN);
      return result.IsEmpty ? null : result;
    }
  }
}
