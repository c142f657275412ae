// Stand-in for the vendor platform's project dependency: a package that a project references.
namespace JetBrains.ProjectModel.ProjectsHost.Dependencies
{
  public sealed class ProjectDependency
  {
    public ProjectDependency(string name) { Name = name; }

    public string Name { get; }
    public override string ToString() => Name;
  }
}
