using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using Mono.Debugger.Soft;
using Mono.Debugging.Client;

namespace Mono.Debugging.Soft.Connections.StartArgs
{
  /// <summary>
  /// Connects to the debugger agent of a running debuggee that listens on an address (the agent's
  /// <c>server=y</c> mode); the debuggee writes its output to another port. A refused connection
  /// is tried again while the agent may still be starting.
  /// </summary>
  public class SoftDebuggerConnectArgs
  {
    private const int ConnectAttempts = 20;
    private const int DelayBetweenAttempts = 100;

    public SoftDebuggerConnectArgs([NotNull] string appName, [NotNull] IPAddress address, int debugPort, int outputPort)
    {
      AppName = appName;
      Address = address;
      DebugPort = debugPort;
      OutputPort = outputPort;
    }

    [NotNull] public string AppName { get; }

    [NotNull] public IPAddress Address { get; }

    public int DebugPort { get; }

    public int OutputPort { get; }

    public virtual async Task<SoftDebuggerConnection> Connect(Lifetime lifetime)
    {
      for (var attempt = 1;; attempt++)
      {
        lifetime.ThrowIfNotAlive();
        var socket = new Socket(Address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
        try
        {
          var virtualMachine = await Task.Run(() => VirtualMachineManager.ConnectInternal(socket, null, new IPEndPoint(Address, DebugPort), null));
          return new SoftDebuggerConnection(virtualMachine);
        }
        catch (Exception e) when (attempt < ConnectAttempts && ShouldRetryConnection(e))
        {
          socket.Dispose();
          await Task.Delay(DelayBetweenAttempts);
        }
        catch (Exception e) when (e is SocketException or System.IO.IOException)
        {
          socket.Dispose();
          throw new DebuggerStartupException($"Failed to connect to {AppName} at {Address}:{DebugPort}: {e.Message}", false);
        }
      }
    }

    /// <summary>Whether the connection is worth trying again: the agent does not listen yet.</summary>
    public virtual bool ShouldRetryConnection(Exception ex) =>
      ex is SocketException { SocketErrorCode: SocketError.ConnectionRefused };
  }
}
