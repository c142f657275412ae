// Stand-in for the vendor platform's presentation of a build tool: its name and version.
namespace JetBrains.ProjectModel.BuildTools
{
  public static class BuildToolEx
  {
    public static string ShortPresentation(this IBuildTool buildTool) => "MSBuild " + buildTool.Version;
  }
}
