// Stand-in for the vendor platform's FilteringHighlightingConsumer: takes the highlightings of a file (the stand-in filters none out).
using JetBrains.Application.Settings;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public class FilteringHighlightingConsumer : DefaultHighlightingConsumer
  {
    public FilteringHighlightingConsumer(IPsiSourceFile sourceFile, IFile file, IContextBoundSettingsStore settingsStore) : base(sourceFile)
    {
    }
  }
}
