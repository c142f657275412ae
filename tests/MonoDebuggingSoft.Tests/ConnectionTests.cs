/*
 * Starts the test debuggee under mono with an agent that listens on a loopback port. It checks
 * that the connect arguments reach the agent and follow the program to its exit, and that
 * connecting where nothing listens fails as a startup error.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using JetBrains.Lifetimes;
using Mono.Debugger.Soft;
using Mono.Debugging.Client;
using Mono.Debugging.Soft.Connections.StartArgs;
using Xunit;

// Connecting to the debugger agent of a debuggee that listens for the debugger.
public sealed class ConnectionTests
{
  /// <summary>
  /// Binds to port 0 so the system picks an unused port, then disposes the socket so the port is
  /// released again, either for the debuggee to listen on or to be left with no listener.
  /// </summary>
  private static int FreePort()
  {
    using var socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
    socket.Bind(new IPEndPoint(IPAddress.Loopback, 0));
    return ((IPEndPoint)socket.LocalEndPoint!).Port;
  }

  [Fact]
  public async Task ConnectsToAListeningAgentOnceItStarts()
  {
    var port = FreePort();
    var debuggee = Path.Combine(AppContext.BaseDirectory, "../../../Debuggee/bin/Debug/net472/SoftDebuggee.exe");
    // server=y makes the agent listen on the given address and wait for the debugger to connect,
    // instead of connecting out.
    using var process = Process.Start(new ProcessStartInfo("mono", $"--debug --debugger-agent=transport=dt_socket,server=y,address=127.0.0.1:{port} {debuggee}") { UseShellExecute = false })!;
    try
    {
      var connection = await new SoftDebuggerConnectArgs("SoftDebuggee", IPAddress.Loopback, port, 0).Connect(Lifetime.Eternal);
      var vm = connection.VirtualMachine;
      // The first event set after connecting carries VMStart; every later set is resumed until the
      // VM dies or disconnects, and exit code 3 is the debuggee's sum of 1 and 2.
      Assert.Equal(EventType.VMStart, vm.GetNextEventSet()[0].EventType);
      vm.Resume();
      while (vm.GetNextEventSet()[0] is not (VMDeathEvent or VMDisconnectEvent))
        vm.Resume();
      Assert.True(process.WaitForExit(10000));
      Assert.Equal(3, process.ExitCode);
    }
    finally
    {
      if (!process.HasExited)
        process.Kill();
    }
  }

  [Fact]
  public async Task NoAgentIsAStartupError()
  {
    // Nothing listens on the fresh port, so connecting fails with a startup error whose message
    // includes the "none" name given to the connect arguments.
    var error = await Assert.ThrowsAsync<DebuggerStartupException>(() => new SoftDebuggerConnectArgs("none", IPAddress.Loopback, FreePort(), 0).Connect(Lifetime.Eternal));
    Assert.Contains("none", error.Message);
  }
}
