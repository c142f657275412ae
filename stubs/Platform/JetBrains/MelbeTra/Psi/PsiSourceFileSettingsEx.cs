// Stand-in for the vendor platform's PsiSourceFileSettingsEx: the settings that apply to a file of the code model (here the
// solution's; no EditorConfig file is read).
using JetBrains.Application.Settings;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Psi
{
  public static class PsiSourceFileSettingsEx
  {
    public static IContextBoundSettingsStore GetSettingsStore(this IPsiSourceFile sourceFile) => sourceFile.GetSolution().GetSettingsStore();

    public static IContextBoundSettingsStore GetLazySettingsStoreWithEditorConfig(this IPsiSourceFile sourceFile, ISolution solution) => solution.GetSettingsStore();
  }
}
