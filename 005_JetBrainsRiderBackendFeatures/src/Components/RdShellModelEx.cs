/*
 * When asked to set the CLR stack worker pid on the shell protocol model, a Linux process allows
 * that pid to trace it via prctl, and other platforms ignore the request. The handler runs on a
 * dedicated sequential scheduler.
 */
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.HabitatDetector;
using JetBrains.Interop.Linux;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Concurrency.Threading;

namespace JetBrains.Rider.Backend.Features.Components;

[ShellComponent(Instantiation.DemandAnyThreadUnsafe)]
public class RdShellModelEx : RdShellModel
{
  public RdShellModelEx(Lifetime lifetime, IProtocol protocol) : base(lifetime, protocol)
  {
    // The sequential scheduler over the default task scheduler applies pid requests one after
    // another rather than concurrently.
    SetClrStackWorkerPid.SetVoid(SetClrStackWorkerPidDelegate, null,
      new SequentialScheduler("SetClrStackHostPidScheduler", TaskScheduler.Default, false));
  }

  private static void SetClrStackWorkerPidDelegate(int pid)
  {
    if(PlatformUtil.RuntimePlatform != JetPlatform.Linux)
      return;
    // PR_SET_PTRACER lets the given pid attach to this process with ptrace under Yama's restricted
    // ptrace scope.
    LibC.prctl((int) LibC.PrCtlFlags.PR_SET_PTRACER, pid);
  }
}
