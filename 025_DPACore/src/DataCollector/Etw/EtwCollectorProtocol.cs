using System;
using System.IO.Pipes;
using System.Threading.Tasks;
using JetBrains.Lifetimes;

namespace DPA.Core.DataCollector.Etw
{
  /// <summary>
  /// The pipe protocol of the ETW collector (Windows' own): the commands the collector's controller
  /// sends over the collector host's named pipe. The native host that answers them runs on Windows
  /// only, so here they fail.
  /// </summary>
  public sealed class EtwCollectorProtocol
  {
    public EtwCollectorProtocol(Lifetime lifetime, PipeStream pipe) { }

    public int Handshake() => throw Unavailable();
    public Task StartReadAsync() => Task.FromException(Unavailable());
    public uint StartCollectingClr(CollectFlags flags, uint targetPid, uint handleOwnerPid, uint handle) => throw Unavailable();
    public Task<uint> StartCollectingProcesses(uint handleOwnerPid, uint handle) => Task.FromException<uint>(Unavailable());
    public void StopCollecting(uint sessionId) => throw Unavailable();
    public void WriteCancelHeaderClr(uint errorCode, uint targetPid, uint handleOwnerPid, uint handle, CollectFlags flags) => throw Unavailable();
    public void WriteDebuggerBreak(int pid, DateTime timestamp) => throw Unavailable();
    public void WriteDebuggerContinue(int pid, DateTime timestamp) => throw Unavailable();
    public void Stop() { }

    private static Exception Unavailable() => new PlatformNotSupportedException("The ETW collector runs on Windows only");
  }
}
