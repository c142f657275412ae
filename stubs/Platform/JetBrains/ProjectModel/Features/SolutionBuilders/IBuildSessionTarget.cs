// Stand-in for the vendor platform's IBuildSessionTarget: what a build session does with its
// projects, named by the MSBuild target it runs.
namespace JetBrains.ProjectModel.Features.SolutionBuilders
{
  public interface IBuildSessionTarget
  {
    string TargetName { get; }
  }
}
