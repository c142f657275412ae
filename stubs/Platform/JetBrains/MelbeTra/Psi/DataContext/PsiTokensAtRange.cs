// Stand-in for the vendor platform's PsiTokensAtRange: the tokens at the start and at the end of a
// range of a syntax tree.
namespace JetBrains.MelbeTra.Psi.DataContext
{
  public readonly struct PsiTokensAtRange
  {
    public PsiTokensAtRange(PsiTokensAtOffset atStart, PsiTokensAtOffset atEnd)
    {
      AtStart = atStart;
      AtEnd = atEnd;
    }

    public PsiTokensAtOffset AtStart { get; }
    public PsiTokensAtOffset AtEnd { get; }

    public bool IsEmpty => AtStart.LeftToken == null && AtStart.RightToken == null && AtEnd.LeftToken == null && AtEnd.RightToken == null;
    public bool IsAtSingleOffset => AtStart.Offset == AtEnd.Offset;
  }
}
