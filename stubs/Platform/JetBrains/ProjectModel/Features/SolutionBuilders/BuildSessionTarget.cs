// Stand-in for the vendor platform's BuildSessionTarget: the targets of the usual build sessions.
namespace JetBrains.ProjectModel.Features.SolutionBuilders
{
  public static class BuildSessionTarget
  {
    public static readonly IBuildSessionTarget Build = new BuildTarget();
    public static readonly IBuildSessionTarget Rebuild = new RebuildTarget();
    public static readonly IBuildSessionTarget Clean = new CleanTarget();
  }
}
