// Stand-in for the vendor platform's ProjectKind: what kind of project a project file holds.
namespace JetBrains.ProjectModel.Properties
{
  public sealed class ProjectKind
  {
    public static readonly ProjectKind REGULAR_PROJECT = new ProjectKind("REGULAR_PROJECT");
    public static readonly ProjectKind DOTNET_SDK_STYLE = new ProjectKind("DOTNET_SDK_STYLE");
    public static readonly ProjectKind DOTNET_CORE = new ProjectKind("DOTNET_CORE");
    public static readonly ProjectKind SOLUTION_FOLDER = new ProjectKind("SOLUTION_FOLDER");
    public static readonly ProjectKind WEB_SITE = new ProjectKind("WEB_SITE");
    public static readonly ProjectKind MISC_FILES_PROJECT = new ProjectKind("MISC_FILES_PROJECT");

    private ProjectKind(string name) { Name = name; }

    public string Name { get; }
    public override string ToString() => Name;
  }
}
