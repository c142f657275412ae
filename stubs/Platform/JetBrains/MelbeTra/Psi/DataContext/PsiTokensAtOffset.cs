// Stand-in for the vendor platform's PsiTokensAtOffset: the tokens on the left and on the right of
// an offset of a syntax tree.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.DataContext
{
  public readonly struct PsiTokensAtOffset
  {
    public PsiTokensAtOffset(ITokenNode leftToken, ITokenNode rightToken, int offset)
    {
      LeftToken = leftToken;
      RightToken = rightToken;
      Offset = offset;
    }

    public ITokenNode LeftToken { get; }
    public ITokenNode RightToken { get; }
    public int Offset { get; }

    /// <summary>The tokens around an offset of a file's tree (the stand-in's trees cover the whole file).</summary>
    public static PsiTokensAtOffset Find(IFile file, int offset) =>
      new(offset > 0 ? file.FindTokenAt(new TreeOffset(offset - 1)) as ITokenNode : null, file.FindTokenAt(new TreeOffset(offset)) as ITokenNode, offset);
  }
}
