namespace JetBrains.Debugger.Tools.MsClrProcessEnumerator.Core
{
  /// <summary>A process whose command line, runtimes and architecture could not be read.</summary>
  public sealed class InaccessibleProcessInfo : IProcessInfo
  {
    public InaccessibleProcessInfo(int id, string name, int parentPid)
    {
      Id = id;
      Name = name;
      ParentPid = parentPid;
    }

    public int Id { get; }
    public string Name { get; }
    public int ParentPid { get; }
  }
}
