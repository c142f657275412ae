// Stand-in for the vendor platform's ProjectFileType: the type of a project's file, known by its
// extensions.
using System;
using System.IO;
using System.Linq;

namespace JetBrains.ProjectModel
{
  public class ProjectFileType
  {
    protected ProjectFileType(string name, params string[] extensions)
    {
      Name = name;
      Extensions = extensions;
    }

    public string Name { get; }
    public string PresentableName => Name;
    public string[] Extensions { get; }

    public bool Is<T>() where T : ProjectFileType => this is T;

    /// <summary>The type of the file of this name by its extension; the unknown type for others.</summary>
    public static ProjectFileType ByFileName(string fileName)
    {
      var extension = Path.GetExtension(fileName ?? "");
      return new ProjectFileType[] { CSharpProjectFileType.Instance, VBProjectFileType.Instance, XamlProjectFileType.Instance }.FirstOrDefault(type => type.Extensions.Contains(extension, StringComparer.OrdinalIgnoreCase)) ?? UnknownProjectFileType.Instance;
    }

    public override string ToString() => Name;
  }
}
