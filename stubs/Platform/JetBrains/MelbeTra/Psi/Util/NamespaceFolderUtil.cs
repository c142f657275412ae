// Stand-in for the vendor platform's NamespaceFolderUtil: the namespace that a folder of a project
// implies, its project's namespace followed by the names of the folders down to it.
using System.IO;
using System.Linq;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Psi.Util
{
  public static class NamespaceFolderUtil
  {
    /// <summary>The namespace that the file's folder expects.</summary>
    public static string CalculateExpectedNamespace(IProjectFile file, PsiLanguageType language, bool useDefaultNamespaceOnly) =>
      CalculateExpectedNamespace(((IProjectItem)file).ParentFolder, language, useDefaultNamespaceOnly);

    public static string CalculateExpectedNamespace(IProjectFolder folder, PsiLanguageType language, bool useDefaultNamespaceOnly)
    {
      var project = folder.GetProject();
      var relative = Path.GetRelativePath(project.Location.FullPath, folder.Location.FullPath);
      var folders = useDefaultNamespaceOnly || relative == "." ? Enumerable.Empty<string>() : relative.Split(Path.DirectorySeparatorChar);
      return string.Join(".", new[] { project.GetDefaultNamespace() }.Concat(folders));
    }
  }
}
