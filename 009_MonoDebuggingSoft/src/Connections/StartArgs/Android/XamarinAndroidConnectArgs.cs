/*
 * Connects to a debuggee over TCP after first confirming that its output port is live. Connect
 * probes the output port up to 100 times and reads the first line from the surviving socket, which
 * must equal a known handshake string. It then waits, runs the base connection and hands the same
 * reader to the virtual machine as its standard output. ShouldRetryConnection adds one retryable
 * failure to the base rule.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Mono.Debugger.Soft;
using Mono.Debugging.Client;
using Mono.Debugging.Soft.Values;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace Mono.Debugging.Soft.Connections.StartArgs.Android
{
  public class XamarinAndroidConnectArgs : SoftDebuggerConnectArgs
  {
    private const long VerifyConnectAttemptsCount = 100;
    private const int DelayBetweenAttempts = 50;
    private const int DefaultDelayBeforeStartup = 750;
    private const string KnownVerificationResponse = "MonoDroid-Handshake";

    private readonly ILogger myLogger = Logger.GetLogger<XamarinAndroidConnectArgs>();

    public XamarinAndroidConnectArgs(string appName, IPAddress address, int debugPort, int outputPort)
      : base(appName, address, debugPort, outputPort)
    {
    }

    public override async Task<SoftDebuggerConnection> Connect(Lifetime lifetime)
    {
      myLogger.Info($"Verifying connection to Android, output port {OutputPort}");
      var count = 0;
      Socket? outputSocket = null;
      for (; count < VerifyConnectAttemptsCount; count++)
      {
        try
        {
          myLogger.Info($"Attempt {count}");
          outputSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp) { Blocking = true };
          outputSocket.Connect(Address, OutputPort);
          var received = new byte[20];
          // Peek leaves the received bytes in the socket, so the handshake line is still there for
          // the ReadLine below.
          if (outputSocket.Receive(received, SocketFlags.Peek) > 0)
          {
            myLogger.Info($"Received response: ${Encoding.Default.GetString(received)}");
            break;
          }

          // A connection that yields no bytes is closed, and the loop waits DelayBetweenAttempts
          // ms before opening a fresh socket.
          outputSocket.Close();
        }
        catch (Exception e)
        {
          myLogger.Warn(e.Message);
        }

        myLogger.Info("Receive no output, go to next attempt");
        System.Threading.Thread.Sleep(DelayBetweenAttempts);
      }

      // Only a loop that ran out without a break leaves count at 100; the message reports 100 × 50
      // = 5000 ms.
      if (count >= VerifyConnectAttemptsCount)
      {
        myLogger.Info($"Failed to connect to port {OutputPort} within {VerifyConnectAttemptsCount * DelayBetweenAttempts} ms");
        throw new DebuggerStartupException("Failed to connect to process.", false);
      }

      if (outputSocket == null)
      {
        throw new DebuggerStartupException("Output socket wasn't initialized.", false);
      }

      var stdout = new StreamReader(new NetworkStream(outputSocket));
      var response = stdout.ReadLine();
      if (response != KnownVerificationResponse)
      {
        throw new DebuggerStartupException($"Unknown response: {response}.", false);
      }

      System.Threading.Thread.Sleep(DefaultDelayBeforeStartup);
      var connection = await base.Connect(lifetime);
      // Reusing the reader keeps the output socket, already past the handshake line, attached to
      // the connection.
      connection.VirtualMachine.StandardOutput = stdout;
      return connection;
    }

    public override bool ShouldRetryConnection(Exception ex)
    {
      var message = ex.Message;
      // A null message yields a null comparison, which is false, so only an IOException whose
      // message contains the text, in any letter case, is retried.
      if (ex is IOException && message?.IndexOf("DWP Handshake failed", StringComparison.OrdinalIgnoreCase) >= 0)
      {
        myLogger.Warn($"Received '{message}'. Trying again.");
        return true;
      }

      return base.ShouldRetryConnection(ex);
    }
  }
}
