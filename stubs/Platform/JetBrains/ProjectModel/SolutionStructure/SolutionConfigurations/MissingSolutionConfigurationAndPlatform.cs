// Stand-in for the vendor platform's MissingSolutionConfigurationAndPlatform: no configuration of the
// solution is chosen.
namespace JetBrains.ProjectModel.SolutionStructure.SolutionConfigurations
{
  public sealed class MissingSolutionConfigurationAndPlatform : ISolutionConfigurationAndPlatform
  {
    public static readonly MissingSolutionConfigurationAndPlatform Instance = new MissingSolutionConfigurationAndPlatform();

    private MissingSolutionConfigurationAndPlatform() { }

    public override string ToString() => "<missing>";
  }
}
