using System.Threading.Tasks;
using JetBrains.Lifetimes;

namespace JetBrains.Rider.DotNetIpc
{
  /// <summary>
  /// Diagnostics servers that .NET processes connect to at their start (the runtime's
  /// DOTNET_DiagnosticPorts, with "suspend" to wait there), so that a debugger attaches before any
  /// of their code runs.
  /// </summary>
  public interface IRiderDotNetIpcConnector
  {
    /// <summary>Starts a server and returns its address, for the process's DOTNET_DiagnosticPorts.</summary>
    string CreateServer();

    /// <summary>True once a process connected to the server; false when the lifetime ends first.</summary>
    Task<bool> AwaitNewProcessConnection(Lifetime lifetime, string server);

    /// <summary>Lets the connected process, held at its start, run.</summary>
    Task ResumeCurrentProcess(Lifetime lifetime, string server);

    void DisposeServer(string server);
  }
}
