// Stand-in for the vendor platform's language version property of Visual Basic projects: every
// version is one the SDK's compiler builds with; its LangVersion value is the version's number
// (default and latest as they are).
using JetBrains.Application;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.ProjectModel.Properties.VB
{
  [ShellComponent]
  public class VBLanguageVersionProjectProperty : ILanguageVersionProjectProperty<VBLanguageVersion>
  {
    public bool IsAvailable(VBLanguageVersion version, IProject project, TargetFrameworkId targetFrameworkId) => true;

    public string ToMsBuildValue(VBLanguageVersion version) => version switch
    {
      VBLanguageVersion.Default => "default",
      VBLanguageVersion.Latest => "latest",
      _ => version.ToString().Substring(2).Replace('_', '.')
    };
  }
}
