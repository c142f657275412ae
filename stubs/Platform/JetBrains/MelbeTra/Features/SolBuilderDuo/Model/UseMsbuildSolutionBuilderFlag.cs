// Stand-in for the vendor platform's UseMsbuildSolutionBuilderFlag: how the solution's builder
// runs MSBuild.
namespace JetBrains.MelbeTra.Features.SolBuilderDuo.Model
{
  public enum UseMsbuildSolutionBuilderFlag
  {
    UseOwnBuilder,
    UseMsbuildExe
  }
}
