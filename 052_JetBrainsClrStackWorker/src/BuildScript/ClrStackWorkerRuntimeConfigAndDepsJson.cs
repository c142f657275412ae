/*
 * Build step that gets the deps.json file for this assembly set and builds two runtime config
 * artifacts from it, one for macOS and one for Windows. The artifacts differ only by platform and
 * file suffix.
 */
using JetBrains.Annotations;
using JetBrains.Application.BuildScript;
using JetBrains.Application.BuildScript.Application;
using JetBrains.Application.BuildScript.DepsJson;
using JetBrains.Build;
using JetBrains.HabitatDetector;

namespace JetBrains.ClrStack.Worker.BuildScript;

public class ClrStackWorkerRuntimeConfigAndDepsJson
{
  [BuildStep]
  public static RuntimeConfigJsonArtifact[] Run([NotNull] Application.BuildScript.Solution.AllAssembliesOnSources aas, out DepsJsonFile depsJsonFile)
  {
    depsJsonFile = aas.GetDepsJsonFile<ClrStackWorkerRuntimeConfigAndDepsJson>();

    // Both artifacts share these properties, so a change here affects the macOS and Windows
    // configs alike.
    var configProperties = new ConfigProperties
    {
      DefaultStackSize = 200000,
      SetAppPaths = true
    };

    return new[]
    {
      RuntimeConfigJsonProcessor.GetRuntimeConfigArtifact(depsJsonFile, configProperties, JetPlatform.MacOsX, ".netcore"),
      RuntimeConfigJsonProcessor.GetRuntimeConfigArtifact(depsJsonFile, configProperties, JetPlatform.Windows, ".windows")
    };
  }
}
