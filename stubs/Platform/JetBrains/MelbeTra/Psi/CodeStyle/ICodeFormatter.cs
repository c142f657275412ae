// Stand-in for the vendor platform's ICodeFormatter: the formatter of a language's code.
using JetBrains.MelbeTra.Psi.Impl.CodeStyle;

namespace JetBrains.MelbeTra.Psi.CodeStyle
{
  public interface ICodeFormatter
  {
    IWhitespaceChecker WhitespaceChecker { get; }
  }
}
