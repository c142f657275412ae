// Stand-in for the vendor platform's IVirtualCodeFormatter: a formatter that tells the indents it would give, without changing the text.
using System.Collections.Generic;
using JetBrains.MelbeTra.Psi.Format;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.CodeStyle
{
  public interface IVirtualCodeFormatter : ICodeFormatter
  {
    IEnumerable<VirtualIndent> RunVirtualFormatting(IFile file);
    bool IsNewLine(ITreeNode node);
    bool IsPureSpace(ITokenNode token);
  }
}
