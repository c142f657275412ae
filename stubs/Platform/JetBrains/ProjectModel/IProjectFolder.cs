// Stand-in for the vendor platform's IProjectFolder: a folder of a project.
namespace JetBrains.ProjectModel
{
  public interface IProjectFolder : IProjectItem
  {
    /// <summary>Whether the folder stands outside its project's folder (a link to it).</summary>
    bool IsLinked => GetProject() is { } project && !Location.StartsWith(project.Location);
  }
}
