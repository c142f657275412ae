// Stand-in for the vendor platform's IProjectProperties: the properties of a project.
namespace JetBrains.ProjectModel.Properties
{
  public interface IProjectProperties
  {
    ProjectKind ProjectKind { get; }
    IProjectConfigurations ActiveConfigurations { get; }
  }
}
