// Stand-in for the vendor platform's RoslynAnalyzersKindService: which of the worker's analyzers a
// code analysis runs (the worker's analyzers where the settings turn them on, else none).
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.Roslyn.Host.Integration.Settings;

namespace JetBrains.Roslyn.Host.Integration.Analyzers
{
  public class RoslynAnalyzersKindService
  {
    private readonly RoslynEnabledInSettings myEnabledInSettings;

    public RoslynAnalyzersKindService(RoslynEnabledInSettings enabledInSettings) { myEnabledInSettings = enabledInSettings; }

    public virtual AnalyzersKind? GetAnalyzersKind(DaemonProcessKind processKind) =>
      myEnabledInSettings.EnabledInSettings.Value ? AnalyzersKind.RoslynAnalyzers : null;
  }
}
