// Stand-in for the vendor platform's ElementProblemAnalyzerData: the file, settings and run that
// element problem analyzers look at.
using JetBrains.Application.Settings;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public class ElementProblemAnalyzerData
  {
    public ElementProblemAnalyzerData(IFile file, IContextBoundSettingsStore settingsStore, ElementProblemAnalyzerRunKind runKind)
    {
      File = file;
      SettingsStore = settingsStore;
      RunKind = runKind;
    }

    public IFile File { get; }
    public IContextBoundSettingsStore SettingsStore { get; }
    public ElementProblemAnalyzerRunKind RunKind { get; }
  }
}
