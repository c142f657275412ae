// Stand-in for the vendor platform's ProjectConfigurationAndPlatform: a configuration and platform of
// a project ("Debug|AnyCPU").
namespace JetBrains.ProjectModel.SolutionStructure.SolutionConfigurations
{
  public sealed class ProjectConfigurationAndPlatform : IProjectConfigurationAndPlatform
  {
    public ProjectConfigurationAndPlatform(string configuration, string platform)
    {
      Configuration = configuration;
      Platform = platform;
    }

    public string Configuration { get; }
    public string Platform { get; }
    public override string ToString() => Configuration + "|" + Platform;
  }
}
