// Stand-in for the vendor platform's debugger-agent model: the .NET Core runtime of a UWP application.
namespace JetBrains.Platform.DebuggerAgent.Model
{
  public sealed class UwpCoreClrRuntime : ProcessRuntimeInformation
  {
  }
}
