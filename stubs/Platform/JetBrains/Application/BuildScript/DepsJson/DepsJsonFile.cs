// Stand-in for the vendor build system's DepsJsonFile: the dependency file of one program (its
// host) in a subplatform.
using JetBrains.Application.BuildScript.Solution;

namespace JetBrains.Application.BuildScript.DepsJson
{
  public sealed class DepsJsonFile
  {
    public DepsJsonFile() { }
    public DepsJsonFile(string programName) { Host = programName; }
    public string Host { get; set; }
    public SubplatformName Subplatform { get; set; }
    public string ProgramName => Host;
    public string FileName => ProgramName + ".deps.json";

    public RuntimeConfigJsonArtifact GetRuntimeConfigArtifact(ConfigProperties properties) =>
      RuntimeConfigJsonProcessor.GetRuntimeConfigArtifact(this, properties, null, null);

    public RuntimeConfigJsonArtifact GetRuntimeConfigArtifact(ConfigProperties properties, JetBrains.HabitatDetector.JetPlatform platform, string suffix) =>
      RuntimeConfigJsonProcessor.GetRuntimeConfigArtifact(this, properties, platform, suffix);
  }
}
