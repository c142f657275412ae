// Stand-in for the vendor build system's RuntimeConfigJsonProcessor: makes the runtime
// configuration artifact of a program from its dependency file.
using JetBrains.Application.BuildScript.DepsJson;

namespace JetBrains.Application.BuildScript
{
  public static class RuntimeConfigJsonProcessor
  {
    public static RuntimeConfigJsonArtifact GetRuntimeConfigArtifact(DepsJsonFile depsJsonFile, ConfigProperties properties, string programName, string niSuffix) =>
      new RuntimeConfigJsonArtifact((programName ?? depsJsonFile.ProgramName) + niSuffix + ".runtimeconfig.json", properties);

    /// <summary>The runtime configuration of the program for one platform, its name marked by the suffix.</summary>
    public static RuntimeConfigJsonArtifact GetRuntimeConfigArtifact(DepsJsonFile depsJsonFile, ConfigProperties properties, JetBrains.HabitatDetector.JetPlatform platform, string suffix) =>
      GetRuntimeConfigArtifact(depsJsonFile, properties, null, suffix);
  }
}
