// Stand-in for the vendor platform's default file type of a project's language (the type of the
// files that a project of the language compiles).
namespace JetBrains.ProjectModel
{
  public static class ProjectLanguageEx
  {
    extension(ProjectLanguage language)
    {
      public ProjectFileType DefaultProjectFileType => language switch
      {
        ProjectLanguage.CSHARP => CSharpProjectFileType.Instance,
        ProjectLanguage.VBASIC => VBProjectFileType.Instance,
        _ => UnknownProjectFileType.Instance
      };
    }
  }
}
