// Stand-in for the vendor platform's MissingSolutionConfigurationAndPlatform: no configuration of the
// solution is chosen, or the solution has none.
namespace JetBrains.ProjectModel.SolutionStructure.SolutionConfigurations
{
  public sealed class MissingSolutionConfigurationAndPlatform : ISolutionConfigurationAndPlatform
  {
    public static readonly MissingSolutionConfigurationAndPlatform Instance = new MissingSolutionConfigurationAndPlatform();

    private MissingSolutionConfigurationAndPlatform() { }

    public string Uid => "<missing>";
    public override string ToString() => Uid;
  }
}
