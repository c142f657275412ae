// Stand-in for the vendor platform's registry of the product's worker processes: each process is
// registered while the lifetime it is registered with lasts; a product's registry hears of each.
using System.Collections.Generic;
using JetBrains.Lifetimes;

namespace JetBrains.Application.ProcessRunner
{
  [ShellComponent]
  public class InternalProcessesRegistry : IInternalProcessesRegistry
  {
    private readonly Dictionary<int, string> myProcesses = new Dictionary<int, string>();

    public void RegisterProcess(string userFriendlyName, int pid, bool isDotnetProcess, Lifetime lifetime)
    {
      if (!lifetime.IsAlive) return;
      lock (myProcesses) myProcesses[pid] = userFriendlyName;
      OnAdd(userFriendlyName, pid, isDotnetProcess);
      lifetime.OnTermination(() =>
      {
        lock (myProcesses) myProcesses.Remove(pid);
        OnRemove(pid);
      });
    }

    /// <summary>Whether the process is one of the product's own.</summary>
    public bool IsInternal(int pid)
    {
      lock (myProcesses) return myProcesses.ContainsKey(pid);
    }

    protected virtual void OnAdd(string userFriendlyName, int pid, bool isDotnetProcess) { }

    protected virtual void OnRemove(int pid) { }
  }
}
