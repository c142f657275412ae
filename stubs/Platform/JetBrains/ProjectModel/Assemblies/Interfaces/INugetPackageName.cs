// Stand-in for the vendor platform's INugetPackageName: a package by its id and version.
namespace JetBrains.ProjectModel.Assemblies.Interfaces
{
  public interface INugetPackageName
  {
    NugetId Id { get; }
    string Version { get; }
  }
}
