// Stand-in for the vendor platform's ILanguageVersionProjectProperty: a project's language version
// (its LangVersion property): the versions a project can build with, and each one's MSBuild value.
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.ProjectModel.Properties
{
  public interface ILanguageVersionProjectProperty<TVersion>
  {
    bool IsAvailable(TVersion version, IProject project, TargetFrameworkId targetFrameworkId);

    /// <summary>The version as the LangVersion property writes it.</summary>
    string ToMsBuildValue(TVersion version);
  }
}
