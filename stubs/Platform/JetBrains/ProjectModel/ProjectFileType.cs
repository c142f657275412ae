// Stand-in for the vendor platform's ProjectFileType: the type of a file of a project, named after
// its extension.
namespace JetBrains.ProjectModel
{
  public sealed class ProjectFileType
  {
    public ProjectFileType(string name) { Name = name; }

    public string Name { get; }

    public static ProjectFileType OfFile(string fileName) => new ProjectFileType(System.IO.Path.GetExtension(fileName).TrimStart('.').ToUpperInvariant());

    public override string ToString() => Name;
  }
}
