// Stand-in for the vendor build system's RuntimeConfigJsonArtifact: a runtime configuration file
// that a build step produces.
namespace JetBrains.Application.BuildScript
{
  public sealed class RuntimeConfigJsonArtifact
  {
    public RuntimeConfigJsonArtifact(string fileName, ConfigProperties properties)
    {
      FileName = fileName;
      Properties = properties;
    }

    public string FileName { get; }
    public ConfigProperties Properties { get; }
  }
}
