// Stand-in for what the IDE's build of the soft-debugger client library adds to the library as
// Debian ships it: waiting for the next event set until a lifetime ends.
using System;
using JetBrains.Lifetimes;

namespace Mono.Debugger.Soft
{
  public static class VirtualMachineEx
  {
    /// <summary>
    /// The next event set of the virtual machine, waiting at most the timeout (forever when it is
    /// negative); null when the timeout passed. Ends with OperationCanceledException once the
    /// lifetime ends.
    /// </summary>
    public static EventSet GetNextEventSet(this VirtualMachine vm, int timeoutInMilliseconds, Lifetime lifetime)
    {
      const int slice = 100;
      for (var waited = 0; timeoutInMilliseconds < 0 || waited < timeoutInMilliseconds; waited += slice)
      {
        if (!lifetime.IsAlive)
          throw new OperationCanceledException();
        var events = vm.GetNextEventSet(timeoutInMilliseconds < 0 ? slice : Math.Min(slice, timeoutInMilliseconds - waited));
        if (events != null)
          return events;
      }
      return null;
    }
  }
}
