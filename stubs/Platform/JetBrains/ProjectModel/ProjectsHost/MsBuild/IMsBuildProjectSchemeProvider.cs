// Stand-in for the vendor platform's IMsBuildProjectSchemeProvider: tells the MSBuild host which
// items, metadata and properties of project files a kind of project uses.
namespace JetBrains.ProjectModel.ProjectsHost.MsBuild
{
  public interface IMsBuildProjectSchemeProvider
  {
    void BuildScheme(MsBuildProjectScheme scheme);
  }
}
