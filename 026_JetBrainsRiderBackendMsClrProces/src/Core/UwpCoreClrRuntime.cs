namespace JetBrains.Debugger.Tools.MsClrProcessEnumerator.Core
{
  /// <summary>The .NET Core runtime of a UWP application.</summary>
  public sealed class UwpCoreClrRuntime : IClrRuntimeInfo
  {
  }
}
