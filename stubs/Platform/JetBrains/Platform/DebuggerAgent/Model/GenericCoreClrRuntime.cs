// Stand-in for the vendor platform's debugger-agent model: a .NET (Core) runtime.
namespace JetBrains.Platform.DebuggerAgent.Model
{
  public sealed class GenericCoreClrRuntime : ProcessRuntimeInformation
  {
  }
}
