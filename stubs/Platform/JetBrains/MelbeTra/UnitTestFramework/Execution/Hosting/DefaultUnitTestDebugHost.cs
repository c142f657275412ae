// Stand-in for the vendor platform's DefaultUnitTestDebugHost: the debug host of a product without a debugger, which has none.
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using JetBrains.Application;
using JetBrains.DataFlow;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;

namespace JetBrains.MelbeTra.UnitTestFramework.Execution.Hosting
{
  [ShellComponent]
  public class DefaultUnitTestDebugHost : IUnitTestDebugHost
  {
    public IProperty<bool> IsDebuggerAvailable { get; } = new Property<bool>("IsDebuggerAvailable", false);
    public IProperty<bool> IsDebuggerActive { get; } = new Property<bool>("IsDebuggerActive", false);
    public Task<ICreateProcessDebugSession> CreateProcess(IUnitTestRun run, ProcessStartInfo startInfo) => throw new NotSupportedException("No debugger");
    public Task<IAttachProcessDebugSession> AttachToProcess(IUnitTestRun run, string remoteMachine, int processId) => throw new NotSupportedException("No debugger");
  }
}
