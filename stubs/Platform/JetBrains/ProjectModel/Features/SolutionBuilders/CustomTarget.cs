// Stand-in for the vendor platform's CustomTarget: a build session that runs an MSBuild target by name.
namespace JetBrains.ProjectModel.Features.SolutionBuilders
{
  public sealed class CustomTarget : IBuildSessionTarget
  {
    public CustomTarget(string target) { Target = target; }

    public string Target { get; }
    public string TargetName => Target;
    public override string ToString() => Target;
  }
}
