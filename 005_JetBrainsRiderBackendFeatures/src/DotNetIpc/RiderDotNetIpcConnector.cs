/*
 * Opens diagnostics IPC servers on fresh socket addresses and tracks each one by its address. Each
 * entry pairs the pending connection task with its cancellation source. Callers first create a
 * server and hand its address to the process they start. They then await that process's
 * connection, optionally resume its runtime, and finally dispose the server. Any call naming an
 * address that is absent from the table throws ArgumentException.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Application;
using JetBrains.Lifetimes;
using Microsoft.Diagnostics.NETCore.Client;

namespace JetBrains.Rider.DotNetIpc
{
  /// <summary>
  /// Each server listens on a socket of its own in the temporary folder, through the diagnostics
  /// client library, for the one process that connects to it.
  /// </summary>
  [ShellComponent]
  public class RiderDotNetIpcConnector : IRiderDotNetIpcConnector
  {
    private readonly ConcurrentDictionary<string, (Task<DiagnosticsClientConnector> Connection, CancellationTokenSource Cancellation)> myServers = new();

    public string CreateServer()
    {
      // A GUID in "N" format, 32 hex digits, makes each address unique under the temp folder.
      var address = Path.Combine(Path.GetTempPath(), "dotnet-diagnostic-rider-" + Guid.NewGuid().ToString("N"));
      var cancellation = new CancellationTokenSource();
      // The ",listen" suffix asks for a connector that waits for a process to connect, and the
      // token lets DisposeServer abandon that wait.
      myServers[address] = (DiagnosticsClientConnector.FromDiagnosticPort(address + ",listen", cancellation.Token), cancellation);
      return address;
    }

    public async Task<bool> AwaitNewProcessConnection(Lifetime lifetime, string server)
    {
      try
      {
        await GetServer(server).Connection.WaitAsync(lifetime);
        return true;
      }
      catch (OperationCanceledException)
      {
        // Raised when the lifetime ends or the connection wait is cancelled; other exceptions,
        // including an unknown server, propagate.
        return false;
      }
    }

    public async Task ResumeCurrentProcess(Lifetime lifetime, string server) =>
      (await GetServer(server).Connection.WaitAsync(lifetime)).Instance.ResumeRuntime();

    public void DisposeServer(string server)
    {
      // The entry is removed first, so later calls with this address throw; a second dispose
      // returns quietly.
      if (!myServers.TryRemove(server, out var removed))
        return;
      removed.Cancellation.Cancel();
      // Disposes the connector only if a process actually connected; a cancelled or failed wait
      // has nothing to dispose.
      removed.Connection.ContinueWith(connection => connection.Result.DisposeAsync(), TaskContinuationOptions.OnlyOnRanToCompletion);
    }

    private (Task<DiagnosticsClientConnector> Connection, CancellationTokenSource Cancellation) GetServer(string server) =>
      myServers.TryGetValue(server, out var found) ? found : throw new ArgumentException($"No diagnostics server {server}");
  }
}
