namespace JetBrains.Debugger.Tools.MsClrProcessEnumerator.Core
{
  /// <summary>A process the enumerator found.</summary>
  public interface IProcessInfo
  {
    int Id { get; }
    string Name { get; }
    int ParentPid { get; }
  }
}
