// Stand-in for the vendor platform's result of the generation of a Razor page's code: the code, its
// language and which of its ranges come from which of the page.
using JetBrains.MelbeTra.Psi.Impl.Shared;

namespace JetBrains.MelbeTra.Psi.Razor.Generate
{
  public class RazorGenerationResult
  {
    private readonly string myText;

    public RazorGenerationResult(string text, PsiLanguageType languageType, GeneratedRangeMap generatedRangeMap)
    {
      myText = text;
      LanguageType = languageType;
      GeneratedRangeMap = generatedRangeMap;
    }

    public PsiLanguageType LanguageType { get; }
    public GeneratedRangeMap GeneratedRangeMap { get; }
    public int Length => myText.Length;
    public override string ToString() => myText;
  }
}
