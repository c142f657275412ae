// Stand-in for the vendor platform's BuildSessionTarget: the targets of the usual build sessions.
namespace JetBrains.ProjectModel.Features.SolutionBuilders
{
  public static class BuildSessionTarget
  {
    public static readonly IBuildSessionTarget Build = new BuildTarget();
    public static readonly IBuildSessionTarget Rebuild = new RebuildTarget();
    public static readonly IBuildSessionTarget Clean = new CleanTarget();

    /// <summary>Whether the session builds its projects (a build or a rebuild, not a clean).</summary>
    public static bool IsBuilding(this IBuildSessionTarget target) => target is BuildTarget or RebuildTarget;
  }
}
