// Stand-in for the vendor platform's debugger-agent model: a process the debugger could attach to.
namespace JetBrains.Platform.DebuggerAgent.Model
{
  public abstract class RdProcessInfoBase
  {
    protected RdProcessInfoBase(int id, string name, int parentPid)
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
