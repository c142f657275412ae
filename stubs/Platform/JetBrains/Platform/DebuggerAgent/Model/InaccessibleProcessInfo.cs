// Stand-in for the vendor platform's debugger-agent model: a process whose details could not be read.
namespace JetBrains.Platform.DebuggerAgent.Model
{
  public sealed class InaccessibleProcessInfo : RdProcessInfoBase
  {
    public InaccessibleProcessInfo(int id, string name, int parentPid) : base(id, name, parentPid)
    {
    }
  }
}
