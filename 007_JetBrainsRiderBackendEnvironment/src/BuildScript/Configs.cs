/*
 * A build step that gets the deps.json file for Configs from the assemblies on sources. It then
 * produces two runtime config artifacts from that file.
 */
using JetBrains.Annotations;
using JetBrains.Application.BuildScript;
using JetBrains.Application.BuildScript.DepsJson;
using JetBrains.Application.BuildScript.Solution;
using JetBrains.Build;

namespace JetBrains.Rider.Backend.EnvironmentAnalyzer.BuildScript
{
  public sealed class Configs
  {
    [BuildStep]
    public static void Run([NotNull] AllAssembliesOnSources aas,
      [NotNull] out DepsJsonFile depsJsonFile,
      [NotNull] [ItemNotNull] out RuntimeConfigJsonArtifact[] runtimeConfigs)
    {
      depsJsonFile = aas.GetDepsJsonFile<Configs>();
      
      var cfg = new ConfigProperties
      {
        DefaultStackSize = 200_000,
        SetAppPaths = true
      };

      // Both artifacts use the same deps.json and properties. They differ only in the last
      // argument, null versus ".ni".
      runtimeConfigs = new[]
      {
        RuntimeConfigJsonProcessor.GetRuntimeConfigArtifact(depsJsonFile, cfg, null, null),
        RuntimeConfigJsonProcessor.GetRuntimeConfigArtifact(depsJsonFile, cfg, null, ".ni")
      };
    }
  }
}
