// Stand-in for the vendor platform's IPreparedProcess: a process of tests, prepared to start, whose lines and end are told.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace JetBrains.MelbeTra.UnitTestFramework.Execution.Hosting
{
  public delegate void ExitProcessHandler(IPreparedProcess process, int exitCode);
  public delegate void LineReadHandler(string line);

  public interface IPreparedProcess : IDisposable
  {
    event ExitProcessHandler Exited;
    event LineReadHandler OutputLineRead;
    event LineReadHandler ErrorLineRead;
    int ProcessId { get; }
    string ProcessName { get; }
    string ProcessArgs { get; }
    int ExitCode { get; }
    bool IsRunning { get; }
    Task Start(CancellationToken ct);
    Task Stop();
    bool WaitForExit(TimeSpan? timeout = null);
    void Kill();
  }
}
