/*
 * A build step that gets a deps.json file from the source assemblies, then a runtime config
 * artifact from that file, and returns both through out parameters.
 */
using JetBrains.Application.BuildScript.DepsJson;
using JetBrains.Application.BuildScript;
using JetBrains.Build;
using JetBrains.Util;
using JetBrains.HabitatDetector;
using JetBrains.Application.BuildScript.Solution;

namespace JetBrains.Debugger.BrowserHub.BuildScript
{
  public sealed class RuntimeConfigAndDepsJson
  {
    [BuildStep]
    public static void Run(
      AllAssembliesOnSources aas, 
      out DepsJsonFile depsJsonFile, 
      out RuntimeConfigJsonArtifact runtimeConfig)
    {
      depsJsonFile = aas.GetDepsJsonFile<RuntimeConfigAndDepsJson>();
      // The runtime config is requested from the deps.json file, so that file must be obtained
      // first.
      runtimeConfig = depsJsonFile.GetRuntimeConfigArtifact(new ConfigProperties {
        DefaultStackSize = 200000,
        SetAppPaths = true
      });
    }
  }
}
