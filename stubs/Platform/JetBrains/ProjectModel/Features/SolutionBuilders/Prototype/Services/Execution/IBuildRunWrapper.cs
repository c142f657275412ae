// Stand-in for the vendor platform's IBuildRunWrapper: what a build runs inside of (a part of the platform's
// incremental build engine, which is not rebuilt here).
namespace JetBrains.ProjectModel.Features.SolutionBuilders.Prototype.Services.Execution
{
  public interface IBuildRunWrapper
  {
  }
}
