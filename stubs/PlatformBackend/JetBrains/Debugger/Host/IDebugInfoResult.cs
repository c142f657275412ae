// Stand-in for the vendor platform's IDebugInfoResult: the debug data that the host gives a worker, or its refusal.
namespace JetBrains.Debugger.Host
{
  public interface IDebugInfoResult<out TData>
  {
    TData Result { get; }
    bool Rejected { get; }
  }
}
