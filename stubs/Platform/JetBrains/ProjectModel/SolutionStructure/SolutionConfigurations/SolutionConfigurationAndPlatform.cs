// Stand-in for the vendor platform's SolutionConfigurationAndPlatform (see ISolutionConfigurationAndPlatform).
namespace JetBrains.ProjectModel.SolutionStructure.SolutionConfigurations
{
  public sealed class SolutionConfigurationAndPlatform : ISolutionConfigurationAndPlatform
  {
    public SolutionConfigurationAndPlatform(string configuration, string platform)
    {
      Configuration = configuration;
      Platform = platform;
    }

    public string Configuration { get; }
    public string Platform { get; }
    public string Uid => Configuration + "|" + Platform;
    public override bool Equals(object obj) => obj is SolutionConfigurationAndPlatform other && other.Uid == Uid;
    public override int GetHashCode() => Uid.GetHashCode();
    public override string ToString() => Uid;
  }
}
