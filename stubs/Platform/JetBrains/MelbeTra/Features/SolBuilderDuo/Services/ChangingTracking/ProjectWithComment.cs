// Stand-in for the vendor platform's ProjectWithComment: a project marked changed, with why.
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Features.SolBuilderDuo.Services.ChangingTracking
{
  public sealed class ProjectWithComment
  {
    public ProjectWithComment(IProject project, string comment)
    {
      Project = project;
      Comment = comment;
    }

    public IProject Project { get; }
    public string Comment { get; }
    public override string ToString() => $"{Project?.Name}: {Comment}";
  }
}
