using JetBrains.Annotations;
using Mono.Debugger.Soft;

namespace Mono.Debugging.Soft.Connections
{
  /// <summary>A connection to a debuggee's debugger agent: the virtual machine it gives.</summary>
  public class SoftDebuggerConnection
  {
    public SoftDebuggerConnection([NotNull] VirtualMachine virtualMachine) => VirtualMachine = virtualMachine;

    [NotNull] public VirtualMachine VirtualMachine { get; }
  }
}
