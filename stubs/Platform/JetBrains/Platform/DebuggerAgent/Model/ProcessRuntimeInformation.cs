// Stand-in for the vendor platform's debugger-agent model: a .NET runtime loaded in a process.
namespace JetBrains.Platform.DebuggerAgent.Model
{
  public abstract class ProcessRuntimeInformation
  {
  }
}
