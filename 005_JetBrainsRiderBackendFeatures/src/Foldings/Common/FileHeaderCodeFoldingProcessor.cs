/*
 * Folds a source file's existing header into its first line followed by "...". Only the first
 * element is examined: ProcessBeforeInterior sets myCheckedHeader, after which
 * IsProcessingFinished returns true, and descent is always refused. The flag is never cleared, so
 * an instance serves a single pass.
 */
using JetBrains.Annotations;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Daemon.CodeFolding;
using JetBrains.MelbeTra.Feature.Services.CodeCleanup.FileHeader;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.Rider.Backend.Features.Foldings.Common
{
  public class FileHeaderCodeFoldingProcessor : ICodeFoldingProcessor, IRecursiveElementProcessor<FoldingHighlightingConsumer>
  {
    private readonly FileHeaderUtils myHeaderUtils;
    private bool myCheckedHeader;

    public FileHeaderCodeFoldingProcessor(FileHeaderUtils headerUtils)
    {
      myHeaderUtils = headerUtils;
    }

    public void ProcessBeforeInterior(ITreeNode element, FoldingHighlightingConsumer context)
    {
      myCheckedHeader = true;

      var psiFile = element.GetContainingFile();
      // Only the file's first child can begin the header; for any other node nothing is added, yet
      // processing still ends.
      if (psiFile?.FirstChild != element) return;

      var sourceFile = psiFile.GetSourceFile();
      // Only the source file's dominant PSI file adds the folding, so a file with several PSI
      // trees gets it once.
      if (sourceFile?.GetDominantPsiFile<KnownLanguage>() != psiFile) return;

      var range = myHeaderUtils.GetExistingFileHeaderRange(sourceFile);
      if (!range.IsValid()) return;

      if (!CodeFoldingUtil.HasNewLine(range))
        return;

      var document = sourceFile.Document;
      var coords = document.GetCoordsByOffset(range.StartOffset.Offset);
      // For a header starting with the line "// Header line one", the placeholder becomes "//
      // Header line one...".
      var text = document.GetLineText(coords.Line) + "...";
      context.AddHigherPriorityFolding("MelbeTra File Header Folding", range, text);
    }

    public bool InteriorShouldBeProcessed(ITreeNode element, FoldingHighlightingConsumer context)
    {
      return false;
    }

    public bool IsProcessingFinished([NotNull] FoldingHighlightingConsumer context)
    {
      return myCheckedHeader;
    }

    public void ProcessAfterInterior(ITreeNode element, FoldingHighlightingConsumer context)
    {
    }
  }
}
