// Stand-in for the vendor platform's RangeTranslatorWithGeneratedRangeMap: maps a range of generated
// code back to the file through the generator's map of ranges.
using JetBrains.MelbeTra.Psi.Files;

namespace JetBrains.MelbeTra.Psi.Impl.Shared
{
  public class RangeTranslatorWithGeneratedRangeMap : ISecondaryRangeTranslator
  {
    private readonly GeneratedRangeMap myMap;

    public RangeTranslatorWithGeneratedRangeMap(GeneratedRangeMap map) { myMap = map; }

    /// <summary>The range shifted into the original range of the first generated range that holds it; invalid where none does.</summary>
    public TreeTextRange GeneratedToOriginal(TreeTextRange generatedRange, bool includeBorders)
    {
      foreach (var (generated, original) in myMap.Ranges)
      {
        if (generated.Contains(generatedRange) && generated.Length == original.Length)
          return new TreeTextRange(original.StartOffset + (generatedRange.StartOffset.Offset - generated.StartOffset.Offset),
            original.StartOffset + (generatedRange.EndOffset.Offset - generated.StartOffset.Offset));
      }
      return TreeTextRange.InvalidRange;
    }
  }
}
