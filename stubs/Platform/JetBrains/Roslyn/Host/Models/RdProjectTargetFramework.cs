// Stand-in for the analyzer worker's protocol model's RdProjectTargetFramework: a project of the worker
// under one of its target frameworks.
namespace JetBrains.Roslyn.Host.Models
{
  public class RdProjectTargetFramework
  {
    public RdProjectTargetFramework(string projectId, string targetFramework)
    {
      ProjectId = projectId;
      TargetFramework = targetFramework;
    }

    public string ProjectId { get; }
    public string TargetFramework { get; }
  }
}
