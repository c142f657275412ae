// Stand-in for the vendor platform's debugger-agent model: the .NET Framework runtime, with its version.
namespace JetBrains.Platform.DebuggerAgent.Model
{
  public sealed class DesktopClrRuntime : ProcessRuntimeInformation
  {
    public DesktopClrRuntime(string version) { Version = version; }
    public string Version { get; }
  }
}
