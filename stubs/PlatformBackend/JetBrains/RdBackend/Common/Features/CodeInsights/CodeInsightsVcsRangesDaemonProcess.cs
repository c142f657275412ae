// Stand-in for the vendor platform's CodeInsightsVcsRangesDaemonProcess: marks the range of each
// declaration of a file that the language takes (its version-control insights go there).
using System;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Caches;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.RdBackend.Common.Features.CodeInsights
{
  public abstract class CodeInsightsVcsRangesDaemonProcess : IDaemonStageProcessWithPsiFile
  {
    protected CodeInsightsVcsRangesDaemonProcess(IFile file, IDaemonProcess process)
    {
      File = file;
      DaemonProcess = process;
    }

    public IFile File { get; }
    public IDaemonProcess DaemonProcess { get; }

    protected abstract bool IsApplicable(IDeclaration declaration);

    public void Execute(Action<DaemonStageResult> committer)
    {
      var consumer = new DefaultHighlightingConsumer(DaemonProcess.SourceFile);
      foreach (var declaration in SymbolCache.CachedDeclarationsCollector.Run<IDeclaration>(File))
        if (IsApplicable(declaration))
          consumer.AddHighlighting(new CodeInsightsVcsRangesHighlighting(declaration.GetDocumentRange()));
      committer(new DaemonStageResult(consumer.Highlightings));
    }
  }
}
