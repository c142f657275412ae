// Stand-in for the vendor platform's ISuspendable: something whose work can be suspended and resumed.

namespace JetBrains.Util
{
  public interface ISuspendable
  {
    bool IsSuspended { get; }
    void Suspend();
    void Resume();
  }
}
