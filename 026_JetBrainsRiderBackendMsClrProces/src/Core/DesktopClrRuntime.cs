namespace JetBrains.Debugger.Tools.MsClrProcessEnumerator.Core
{
  /// <summary>The .NET Framework runtime, with its version.</summary>
  public sealed class DesktopClrRuntime : IClrRuntimeInfo
  {
    public DesktopClrRuntime(string version) { Version = version; }
    public string Version { get; }
  }
}
