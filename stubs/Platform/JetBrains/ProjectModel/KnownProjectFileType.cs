// Stand-in for the vendor platform's KnownProjectFileType: the base of the types of a project's files.

namespace JetBrains.ProjectModel
{
  public class KnownProjectFileType : ProjectFileType
  {
    protected KnownProjectFileType(string name, params string[] extensions) : base(name, extensions) { }
  }
}
