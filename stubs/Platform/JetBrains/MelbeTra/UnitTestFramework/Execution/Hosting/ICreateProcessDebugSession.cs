// Stand-in for the vendor platform's ICreateProcessDebugSession: a test process that the debugger starts.

namespace JetBrains.MelbeTra.UnitTestFramework.Execution.Hosting
{
  public interface ICreateProcessDebugSession : IPreparedProcess
  {
    IPreparedProcess Process { get; }
  }
}
