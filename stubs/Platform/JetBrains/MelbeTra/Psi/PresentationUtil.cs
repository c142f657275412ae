// Stand-in for the vendor platform's PresentationUtil: the language that an element of the code is shown in.
namespace JetBrains.MelbeTra.Psi
{
  public static class PresentationUtil
  {
    public static PsiLanguageType GetPresentationLanguage(IDeclaredElement element) => element.PresentationLanguage;

    /// <summary>The language that the file of a project presents its elements in (that of its name), or null.</summary>
    public static PsiLanguageType GetPresentationLanguageByContainer(JetBrains.ProjectModel.IProjectFile projectFile, JetBrains.ProjectModel.ISolution solution) =>
      projectFile == null ? null : LanguageManager.Instance.GetLanguageByFileName(projectFile.Name);
  }
}
