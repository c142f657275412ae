// Stand-in for the vendor platform's IBuildSettings: the build settings of a project's language.
namespace JetBrains.ProjectModel.Properties
{
  public interface IBuildSettings
  {
  }
}
