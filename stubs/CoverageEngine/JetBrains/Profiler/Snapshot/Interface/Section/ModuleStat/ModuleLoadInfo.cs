// Stand-in for the profiler's record of a module loaded in a profiled process: its assembly name
// (null where unknown) and its flags.
namespace JetBrains.Profiler.Snapshot.Interface.Section.ModuleStat
{
  public sealed record ModuleLoadInfo(string AssemblyName, ModuleStatFlags Flags);
}
