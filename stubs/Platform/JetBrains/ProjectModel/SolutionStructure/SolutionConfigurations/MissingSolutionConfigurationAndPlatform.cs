// Stand-in for the vendor platform's configuration of a solution that has none.
namespace JetBrains.ProjectModel.SolutionStructure.SolutionConfigurations
{
  public sealed class MissingSolutionConfigurationAndPlatform : ISolutionConfigurationAndPlatform
  {
    public static readonly MissingSolutionConfigurationAndPlatform Instance = new MissingSolutionConfigurationAndPlatform();
    private MissingSolutionConfigurationAndPlatform() { }
    public string Uid => "<Missing>";
    public override string ToString() => Uid;
  }
}
