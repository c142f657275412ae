// Stand-in for the vendor platform's IUnitTestDebugHost: starts a test process under the IDE's debugger (or attaches to one).
using System.Diagnostics;
using System.Threading.Tasks;
using JetBrains.DataFlow;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;

namespace JetBrains.MelbeTra.UnitTestFramework.Execution.Hosting
{
  public interface IUnitTestDebugHost
  {
    IProperty<bool> IsDebuggerAvailable { get; }
    IProperty<bool> IsDebuggerActive { get; }
    Task<ICreateProcessDebugSession> CreateProcess(IUnitTestRun run, ProcessStartInfo startInfo);
    Task<IAttachProcessDebugSession> AttachToProcess(IUnitTestRun run, string remoteMachine, int processId);
  }
}
