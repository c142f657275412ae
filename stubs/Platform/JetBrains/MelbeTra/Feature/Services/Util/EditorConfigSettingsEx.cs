// Stand-in for the vendor platform's settings of a file with its .editorconfig files (the stand-in reads no .editorconfig: the solution's settings).
using JetBrains.Application.Settings;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Util
{
  public static class EditorConfigSettingsEx
  {
    public static IContextBoundSettingsStore GetSettingsStoreWithEditorConfig(this ITreeNode node) =>
      node.GetSourceFile().GetSolution().GetSettingsStore();
  }
}
