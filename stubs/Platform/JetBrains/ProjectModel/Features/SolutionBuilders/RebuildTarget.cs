// Stand-in for the vendor platform's RebuildTarget: a build session that runs MSBuild's Rebuild target.
namespace JetBrains.ProjectModel.Features.SolutionBuilders
{
  public sealed class RebuildTarget : IBuildSessionTarget
  {
    public string TargetName => "Rebuild";
    public override string ToString() => TargetName;
  }
}
