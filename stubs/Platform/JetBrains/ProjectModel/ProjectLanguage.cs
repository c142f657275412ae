// Stand-in for the vendor platform's ProjectLanguage: the language a project is written in.
namespace JetBrains.ProjectModel
{
  public enum ProjectLanguage
  {
    UNKNOWN,
    CSHARP,
    VBASIC,
    FSHARP,
    CPP,
    JAVASCRIPT
  }
}
