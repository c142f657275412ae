// Stand-in for the vendor platform's view of a range of a document in one language: the tokens at
// the range in the trees of that language.
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Psi.DataContext
{
  public sealed class PsiDocumentRangeLanguageView
  {
    public PsiDocumentRangeLanguageView(IEnumerable<PsiTokensAtRange> tokens) { Tokens = tokens; }

    public IEnumerable<PsiTokensAtRange> Tokens { get; }
  }
}
