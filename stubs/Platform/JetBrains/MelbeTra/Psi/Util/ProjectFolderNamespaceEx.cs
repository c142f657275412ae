// Stand-in for the vendor platform's helper of a project folder's namespace: the namespace that the
// folder expects of the code of a language.
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Psi.Util
{
  public static class ProjectFolderNamespaceEx
  {
    public static string CalculateExpectedNamespace(this IProjectFolder folder, PsiLanguageType language) =>
      NamespaceFolderUtil.CalculateExpectedNamespace(folder, language, false);
  }
}
