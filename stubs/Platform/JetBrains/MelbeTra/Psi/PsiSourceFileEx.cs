// Stand-in for the vendor platform's helpers of source files: their solution, their settings.
using JetBrains.Application.Settings;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Psi
{
  public static class PsiSourceFileEx
  {
    public static ISolution GetSolution(this IPsiSourceFile sourceFile) => sourceFile.PsiModule?.GetSolution();
  }
}
