namespace JetBrains.Debugger.Tools.MsClrProcessEnumerator.Core
{
  /// <summary>A .NET (Core) runtime.</summary>
  public sealed class GenericCoreClrRuntime : IClrRuntimeInfo
  {
  }
}
