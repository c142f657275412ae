// Stand-in for the vendor platform's ITextExtractionDaemonStageProcess: the text extraction of a file, whose data the spell
// and grammar checkers take.
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Features.ReSpeller.Daemon.TextExtraction
{
  public interface ITextExtractionDaemonStageProcess : IDaemonStageProcess
  {
    IFile File { get; }
    GrammarAndSpellingData GrammarAndSpellingData { get; }
  }
}
