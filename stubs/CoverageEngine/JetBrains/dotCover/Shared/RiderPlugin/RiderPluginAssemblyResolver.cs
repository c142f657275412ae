// Stand-in for the coverage core's assembly resolver of the IDE plug-in's programs: an assembly
// that is not found is looked up, by its file name, in the folders that the IDE hands on in
// RIDER_PLUGIN_ADDITIONAL_PROBING_PATHS (separated as the system separates paths).
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace JetBrains.dotCover.Shared.RiderPlugin
{
  public static class RiderPluginAssemblyResolver
  {
    public const string ProbingPathsVariable = "RIDER_PLUGIN_ADDITIONAL_PROBING_PATHS";

    public static Assembly Resolve(object sender, ResolveEventArgs args)
    {
      var fileName = new AssemblyName(args.Name).Name + ".dll";
      var folders = (Environment.GetEnvironmentVariable(ProbingPathsVariable) ?? "").Split(Path.PathSeparator, StringSplitOptions.RemoveEmptyEntries);
      var file = folders.Select(folder => Path.Combine(folder, fileName)).FirstOrDefault(File.Exists);
      return file == null ? null : Assembly.LoadFrom(file);
    }
  }
}
