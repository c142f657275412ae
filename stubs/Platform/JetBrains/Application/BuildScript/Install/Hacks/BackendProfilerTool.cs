// Stand-in for the vendor build system's BackendProfilerTool: where the installed product keeps the
// backend's profiling tool.
using JetBrains.Util;

namespace JetBrains.Application.BuildScript.Install.Hacks
{
  public static class BackendProfilerTool
  {
    public static readonly RelativePath ToolFolder = RelativePath.Parse("tools/profiler");
  }
}
