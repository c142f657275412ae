/*
 * Mirrors the base registry's internal process list into the shell protocol model. Each add or
 * remove first updates the base registry, then queues work through ExecuteOrQueue that updates a
 * pid-to-info map and the model's RiderInternalProcesses. The map lets removal find the exact info
 * instance added for a pid.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Application.Threading;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.ProcessRunner
{
  [ShellComponent]
  public class RiderInternalProcessesRegistry : Application.ProcessRunner.InternalProcessesRegistry
  {
    private readonly IShellLocks myLocks;

    private readonly RdShellModel myShellModel;

    private readonly Dictionary<int, RiderInternalProcessesInfo> myMap =
      new Dictionary<int, RiderInternalProcessesInfo>();

    public RiderInternalProcessesRegistry(IShellLocks locks, RdShellModel shellModel)
    {
      myLocks = locks;
      myShellModel = shellModel;
    }

    protected override void OnAdd(string userFriendlyName, int pid, bool isDotnetProcess)
    {
      base.OnAdd(userFriendlyName, pid, isDotnetProcess);

      myLocks.ExecuteOrQueue("Register process", () =>
      {
        var prc = new RiderInternalProcessesInfo(userFriendlyName, pid, isDotnetProcess);
        // Dictionary.Add throws if this pid is already registered.
        myMap.Add(pid, prc);

        myShellModel.RiderInternalProcesses.Add(prc);
      });
    }

    protected override void OnRemove(int pid)
    {
      base.OnRemove(pid);

      myLocks.ExecuteOrQueue("Unregister process", () =>
      {
        // The indexer throws KeyNotFoundException for a pid that was never added.
        var prc = myMap[pid];
        myMap.Remove(pid);

        myShellModel.RiderInternalProcesses.Remove(prc);
      });
    }
  }
}
