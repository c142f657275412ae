// Stand-in for the profiler host's RuntimeInfo: one runtime loaded in a process.
namespace JetBrains.Profiler.Host
{
  public sealed class RuntimeInfo
  {
    public RuntimeInfo(RuntimeType type) { Type = type; }
    public RuntimeType Type { get; }
    public override string ToString() => Type.ToString();
  }
}
