// Stand-in for the profiler host's RuntimeInfo: one runtime loaded in a process, with its version
// where the folder of its module tells it.
using System;

namespace JetBrains.Profiler.Host
{
  public sealed class RuntimeInfo
  {
    public RuntimeInfo(RuntimeType type, Version version = null)
    {
      Type = type;
      Version = version;
    }

    public RuntimeType Type { get; }
    public Version Version { get; }
    public override string ToString() => Type.ToString();
  }
}
