using JetBrains.Metadata.Utils;

namespace Debugger.Common.OutputAssemblies
{
  /// <summary>An assembly the solution's projects build.</summary>
  public record DebuggerOutputAssemblyInfo(AssemblyNameInfo AssemblyNameInfo);
}
