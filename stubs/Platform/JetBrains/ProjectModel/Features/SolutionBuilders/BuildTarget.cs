// Stand-in for the vendor platform's BuildTarget: a build session that runs MSBuild's Build target.
namespace JetBrains.ProjectModel.Features.SolutionBuilders
{
  public sealed class BuildTarget : IBuildSessionTarget
  {
    public string TargetName => "Build";
    public override string ToString() => TargetName;
  }
}
