namespace JetBrains.Debugger.Tools.MsClrProcessEnumerator.Core
{
  /// <summary>The processor architecture of a process.</summary>
  public enum PlatformArchitecture
  {
    AnyCpu,
    X86,
    X64,
    ARM,
    ARM64
  }
}
