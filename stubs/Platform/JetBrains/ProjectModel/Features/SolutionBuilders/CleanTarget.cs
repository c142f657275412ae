// Stand-in for the vendor platform's CleanTarget: a build session that runs MSBuild's Clean target.
namespace JetBrains.ProjectModel.Features.SolutionBuilders
{
  public sealed class CleanTarget : IBuildSessionTarget
  {
    public string TargetName => "Clean";
    public override string ToString() => TargetName;
  }
}
