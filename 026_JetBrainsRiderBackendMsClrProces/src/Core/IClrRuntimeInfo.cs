namespace JetBrains.Debugger.Tools.MsClrProcessEnumerator.Core
{
  /// <summary>A .NET runtime loaded in a process.</summary>
  public interface IClrRuntimeInfo
  {
  }
}
