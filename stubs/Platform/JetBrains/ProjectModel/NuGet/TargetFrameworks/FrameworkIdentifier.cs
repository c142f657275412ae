// Stand-in for the vendor platform's FrameworkIdentifier: the kinds of .NET frameworks whose
// reference assemblies are installed.
namespace JetBrains.ProjectModel.NuGet.TargetFrameworks
{
  public enum FrameworkIdentifier
  {
    NetFramework,
    NetStandart,
    Portable
  }
}
