// Stand-in for the vendor platform's SelectEmbracingConstructAlgorithm: the nearest construct whose
// range is wider than the given one, and that construct (an invalid range and null where none is).
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.SelectEmbracingConstruct
{
  public static class SelectEmbracingConstructAlgorithm
  {
    public static (DocumentRange, ISelectedRange) Execute(IPsiSourceFile sourceFile, DocumentRange range, ISelectEmbracingConstructProvider provider)
    {
      for (var selected = provider.GetSelectedRange(sourceFile, range); selected != null; selected = selected.Parent)
        if (selected.Range.Contains(range) && selected.Range.TextRange != range.TextRange)
          return (selected.Range, selected);
      return (DocumentRange.InvalidRange, null);
    }
  }
}
